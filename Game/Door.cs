/*
 * Opens and closes a two-part door by moving the upper half up and the lower half down in 0.02
 * steps per frame, then reversing to close. Commands come from GameGUI's shared trigger slots.
 * Only the command opposite to the door's current state starts a move; the other is cleared and
 * ignored. A door with openTrigger 0 opens by itself at start.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public GameObject door;
	public GameObject doorDown;
	public int openTrigger;
	public int closeTrigger;
	public AudioClip openSfx;
	
	public bool bDoorOpen= false;
	private bool bOpening = false;
	private bool bClosing = false;
	float door2UP_Y_OPENED=0.8f;
	float door2UP_Y_CLOSED=0.386f;
	float door2DOWN_Y_OPENED=-0.78f;
	float door2DOWN_Y_CLOSED=-0.375f;
	
	// Use this for initialization
	void Start () {
		// With no open id to wait for, the door starts opening on the first frame.
		if(openTrigger == 0) bOpening = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (bDoorOpen == false) {
			// The move ends when the upper half reaches its target; from 0.386 to 0.8 that takes
			// about 21 frames.
			if (bOpening == true && door.transform.localPosition.y < door2UP_Y_OPENED) {
				if (door.transform.localPosition.y < door2UP_Y_OPENED)
					door.transform.localPosition = new Vector3 (door.transform.localPosition.x, door.transform.localPosition.y + 0.02f, door.transform.localPosition.z);
				if (doorDown.transform.localPosition.y > door2DOWN_Y_OPENED)
					doorDown.transform.localPosition = new Vector3 (doorDown.transform.localPosition.x, doorDown.transform.localPosition.y - 0.02f, doorDown.transform.localPosition.z);
			} else if (bOpening == true) {
				bDoorOpen = true;
				bOpening = false;
			} else if (openTrigger > 0 && GameGUI.triggerOpen == openTrigger ) {
				GameGUI.triggerOpen = 0;
				playSfx(openSfx);
				bOpening = true;
			} else if (closeTrigger > 0 && GameGUI.triggerClose == closeTrigger) {
				// A close command for a door that is already closed is consumed so it does not
				// linger in the slot.
				GameGUI.triggerClose = 0;
			} 
		} else {
			if (bClosing == true && door.transform.localPosition.y > door2UP_Y_CLOSED) {
				if (door.transform.localPosition.y > door2UP_Y_CLOSED)
					door.transform.localPosition = new Vector3 (door.transform.localPosition.x, door.transform.localPosition.y - 0.02f, door.transform.localPosition.z);
				if (doorDown.transform.localPosition.y < door2DOWN_Y_CLOSED)
					doorDown.transform.localPosition = new Vector3 (doorDown.transform.localPosition.x, doorDown.transform.localPosition.y + 0.02f, doorDown.transform.localPosition.z);
			} else if (bClosing == true) {
				bDoorOpen = false;
				bClosing = false;
			} else if (closeTrigger > 0 && GameGUI.triggerClose == closeTrigger) {
				GameGUI.triggerClose = 0;
				playSfx(openSfx);
				bClosing = true;
			} else if (openTrigger > 0 && GameGUI.triggerOpen == openTrigger ) {
				// An open command for a door that is already open is consumed and ignored.
				GameGUI.triggerOpen = 0;
			} 
		}
	}

	void playSfx(AudioClip sfx) {
		// Sound is skipped unless GameGUI reports the game as playing.
		if (GameGUI.gamePlaying) {
			if(GetComponent<AudioSource>().isPlaying)	GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().clip = sfx;
			GetComponent<AudioSource>().Play();
		}
	}
}
