using UnityEngine;

public class RotateTarget : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Starting orientation. After this the target spins 200 degrees per second around its
        // local Y axis.
        transform.rotation = Quaternion.Euler(90, 0, 180);
    }
    
    // Update is called once per frame
    void Update ()
    {
        transform.Rotate(0f,200f * Time.deltaTime,0f);
    }
}
