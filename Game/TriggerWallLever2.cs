/*
 * Lever whose Switch sends its configured trigger number into the GameGUI slots and plays the grip
 * animations. If openTrigger or closeTrigger is zero, it flips down and returns up 0.4 s later. If
 * both are set, it alternates between sending open and close.
 */
using UnityEngine;

public class TriggerWallLever2 : MonoBehaviour {
	
	public GameObject grip;
	public int openTrigger;
	public int closeTrigger;
	
	bool up = true;
	
	// Use this for initialization
	void Start () {
		FlipUp();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Switch() {
		if (up) {
			if (openTrigger != 0) {
				GameGUI.triggerOpen = openTrigger;
			} else {
				GameGUI.triggerClose = closeTrigger;
			}

			FlipDown();
			// With only one number set, `up` stays true, so every press sends the same trigger.
			if (closeTrigger == 0 || openTrigger == 0) {
				Invoke("FlipUp", 0.4f);
		 	} else {
				up = false;
			}
		 } else {
		 	// The down state is reached only when both numbers are set.
		 	GameGUI.triggerClose = closeTrigger;
			FlipUp();
			up = true;
		}
	}
	
	void FlipDown() {
		grip.GetComponent<Animation>()["MoveDown"].speed = 2;
		grip.GetComponent<Animation>().Play("MoveDown");
	}
	
	void FlipUp() {
		grip.GetComponent<Animation>()["MoveUp"].speed = 2;
		grip.GetComponent<Animation>().Play("MoveUp");
	}
}
