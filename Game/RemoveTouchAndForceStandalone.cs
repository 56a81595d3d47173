using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Holds references to both input modules. No behaviour is attached to them.
/// </summary>
public class RemoveTouchAndForceStandalone : MonoBehaviour
{
    public StandaloneInputModule sim;
    public TouchInputModule tim;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
}
