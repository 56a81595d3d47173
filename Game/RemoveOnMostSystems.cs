using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Removes its object as soon as the scene starts.
/// </summary>
public class RemoveOnMostSystems : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        Destroy(gameObject);
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }
}
