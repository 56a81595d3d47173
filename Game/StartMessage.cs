/*
 * Draws Message around the screen center on every GUI pass, counting displayTime down by frame
 * time, then disables itself.
 */
using UnityEngine;

public class StartMessage : MonoBehaviour {
	public GUIStyle style;

	public string Message = "You are falling. Look down and wait for the ground to hit you!";
	public float displayTime = 5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
    if (displayTime > 0) {
      displayTime -= Time.deltaTime;
		  GUI.Label(new Rect(Screen.width * 0.5f - 100, Screen.height * 0.5f - 100, 200, 200), Message, style);
    }
    else {
      // Disabling the component stops further OnGUI calls, so the label never returns.
      enabled = false;
    }
	}
}
