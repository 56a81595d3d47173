/*
 * Animates a pressure button that sinks while something stays in its trigger and rises once it
 * leaves. A full press swaps to material 1 and posts openTrigger to GameGUI's shared open slot;
 * rising back swaps to material 0 and posts closeTrigger.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public Material[] buttonMaterials;
	public int openTrigger;
	public int closeTrigger;

	private bool bMoveDown;
	private bool bButtonDown;

	public static bool playerDown = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (bMoveDown) {

			// Moves 0.0003 per frame; from the rest height of -0.0005 it takes eight steps to pass
			// -0.0028.
			if(transform.localPosition.y > -0.0028f)
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y-0.0003f, transform.localPosition.z);
			else if(!bButtonDown) {
				GetComponent<Renderer>().material = buttonMaterials[1];
				// bButtonDown makes each press and release fire only once.
				bButtonDown = true;
				if(openTrigger > 0) SetOpenTrigger();
			}

		} else if(transform.localPosition.y < -0.0005f) {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y+0.0003f, transform.localPosition.z);
		} else if(bButtonDown) {
			GetComponent<Renderer>().material = buttonMaterials[0];
			bButtonDown = false;
			if(closeTrigger > 0) SetCloseTrigger();
		}
	}

	void SetOpenTrigger() {
		// The slot holds one id at a time, so this retries every 0.1 s until a listener resets it
		// to 0.
		if(GameGUI.triggerOpen > 0)	Invoke("SetOpenTrigger", 0.1f);
		else						GameGUI.triggerOpen = openTrigger;
	}

	void SetCloseTrigger() {
		if(GameGUI.triggerClose > 0)	Invoke("SetCloseTrigger", 0.1f);
		else							GameGUI.triggerClose = closeTrigger;
	}

	void OnTriggerStay(Collider other) {
		// The player presses the button only while playerDown is set; any other collider always
		// presses it.
		if (other.tag == "Player" && !playerDown) return;
		bMoveDown = true;
		// Re-arming on every stay keeps the button down; it releases 0.2 s after the last contact.
		CancelInvoke("ClearTrigger");
		Invoke("ClearTrigger", 0.2f);
	}

	void ClearTrigger() {
		bMoveDown = false;
	}
}
