/*
 * Expands one trigger into sequences of triggers. When GameGUI.triggerOpen equals activateTrigger,
 * it consumes that value. Afterwards, each frame it writes the next open and close numbers into
 * the shared slots, but only once the slot is back at zero. The lists come from '&'-separated
 * strings, which must be set before activation.
 */
using UnityEngine;

public class TriggerMultipleTriggers : MonoBehaviour {
	public int activateTrigger;
	int[] openTriggers;
	int[] closeTriggers;
	
	bool activateTriggers;
	int openTriggerOn;
	int closeTriggerOn;

	public void setOpenTriggers(string strTriggers) {
		// Blank input leaves the list unchanged, so it stays null if it was never set. For
		// example, "3&7" gives [3, 7]. An empty or non-numeric piece, as in "3&&7", makes
		// int.Parse throw.
		if (strTriggers.Trim().Length == 0) {	return; }
		
		string[] arrTriggers = strTriggers.Split('&');
		openTriggers = new int[arrTriggers.Length];
		for(int i=0; i<arrTriggers.Length; i++) {
			openTriggers[i] = int.Parse(arrTriggers[i]);
		}
	}
	
	public void setCloseTriggers(string strTriggers) {
		if (strTriggers.Trim().Length == 0) {	return; }
		
		string[] arrTriggers = strTriggers.Split('&');
		closeTriggers = new int[arrTriggers.Length];
		for(int i=0; i<arrTriggers.Length; i++) {
			closeTriggers[i] = int.Parse(arrTriggers[i]);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The > 0 check means an activateTrigger of 0 never fires.
		if (GameGUI.triggerOpen > 0 && GameGUI.triggerOpen == activateTrigger) {
			GameGUI.triggerOpen = 0;
			activateTriggers = true;
			if (openTriggers != null && openTriggers.Length > 0) {
				openTriggerOn = 0;
			} else {
				// -1 marks a list that is absent or already fully sent.
				openTriggerOn = -1;
			}
			if (closeTriggers != null && closeTriggers.Length > 0) {
				closeTriggerOn = 0;
			} else {
				closeTriggerOn = -1;
			}
		}
		
		if (activateTriggers) {
			// Waiting for zero keeps an unconsumed value from being overwritten. For [3, 7], 3 is
			// written, a listener resets the slot, then 7 is written and the index becomes 2,
			// which is -1.
			if (openTriggerOn != -1 && GameGUI.triggerOpen == 0 && openTriggers != null) {
				GameGUI.triggerOpen = openTriggers[openTriggerOn];
				openTriggerOn++;
				if (openTriggerOn >= openTriggers.Length) {
					openTriggerOn = -1;
				}
			}

			if (closeTriggerOn != -1 && GameGUI.triggerClose == 0 && closeTriggers != null) {
				GameGUI.triggerClose = closeTriggers[closeTriggerOn];
				closeTriggerOn++;
				if (closeTriggerOn >= closeTriggers.Length) {
					closeTriggerOn = -1;
				}
			}
			
			// Once both lists are done, the sequence stops until the next activation.
			if (openTriggerOn == -1 && closeTriggerOn == -1) {
				activateTriggers = false;
				openTriggerOn = 0;
				closeTriggerOn = 0;
			}
		}
	}
}
