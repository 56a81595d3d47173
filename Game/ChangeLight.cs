/*
 * Switches GameGUI between day and night, either on player entry or when the open slot holds
 * switchTrigger, which it then clears.
 */
using UnityEngine;

public class ChangeLight : MonoBehaviour {

	public int state;
	public int switchTrigger;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (switchTrigger > 0 && GameGUI.triggerOpen == switchTrigger) {
			switchLight();
			GameGUI.triggerOpen = 0; 
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			switchLight();
		}
	}

	void switchLight() {
		// state 0 only turns day into night, state 1 only turns night into day, and state 2
		// toggles both ways.
		if (!GameGUI.isNight) {
			if(state == 0 || state == 2) {
				GameGUI.isNight = true;
				GameGUI.gameGui.SwitchLight();
			}
		}
		else {
			if(state == 1 || state == 2) {
				GameGUI.isNight = false;
				GameGUI.gameGui.SwitchLight();
			}
		}
	}
}
