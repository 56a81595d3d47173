/*
 * Emits '&'-separated lists of open and close trigger numbers on a timer. When startTrigger
 * arrives on GameGUI.triggerOpen, TimedTrigger runs after startDelay and then every interval
 * seconds, and each run restarts both lists from their first entry. Update writes the next number
 * into each shared slot whenever that slot is zero. When stopTrigger arrives on
 * GameGUI.triggerClose, the timer ends, but a sequence already under way still finishes.
 */
using UnityEngine;

public class TriggerTimedTriggerMultipleTriggers: MonoBehaviour {
	public int startTrigger;
	public int stopTrigger;
	public float startDelay;
	public float interval;
	int[] openTriggers;
	int[] closeTriggers;
	
	bool activateTriggers;
	int openTriggerOn;
	int closeTriggerOn;
	
	public void setOpenTriggers(string strTriggers) {
		// Blank input leaves the list unchanged. An empty or non-numeric piece makes int.Parse
		// throw.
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
	
	/// <summary>
	/// If the previous sequence has not finished, it starts again from index 0.
	/// </summary>
	void TimedTrigger () {
		activateTriggers = true;
		if (openTriggers != null && openTriggers.Length > 0) {
			openTriggerOn = 0;
		} else {
			// -1 means there is nothing to send for that list.
			openTriggerOn = -1;
		}
		if (closeTriggers != null && closeTriggers.Length > 0) {
			closeTriggerOn = 0;
		} else {
			closeTriggerOn = -1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (startTrigger > 0 && GameGUI.triggerOpen == startTrigger) {
			InvokeRepeating("TimedTrigger", startDelay, interval);
			GameGUI.triggerOpen = 0;
		} 
		
		if (stopTrigger > 0 && GameGUI.triggerClose == stopTrigger) {
			// This stops only future restarts and leaves activateTriggers untouched.
			CancelInvoke("TimedTrigger");
			GameGUI.triggerClose = 0;
		}
		
		if (activateTriggers) {
			// A number is written only after a listener has reset the slot to zero, so there is
			// one value per slot at a time.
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
			
			// Once both lists are sent, emission waits for the next TimedTrigger call.
			if (openTriggerOn == -1 && closeTriggerOn == -1) {
				activateTriggers = false;
				openTriggerOn = 0;
				closeTriggerOn = 0;
			}
		}
	}
}
