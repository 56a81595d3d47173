using UnityEngine;

// This class handles opening and closing triggers automatically based on the TimeTrigger time interval
// This class handles multiple triggers, no pauses between openings and closings of doors

public class TimedTriggerMultipleTriggers : MonoBehaviour {

	// the amount of time after the game starts to start recording the timed events
	public float startDelay;
	// the amount of time between openings and closings of triggers
	public float interval;
	// if multiple triggers are open at set time intervals
	private int[] openTriggers;
	// if multiple triggers are closed at set time intervals
	private int[] closeTriggers;
	// flag to activate the struggers, to get turned off after the last trigger is set
	private bool activateTriggers;
	// the position of current trigger open in the list
	private int openTriggerOn;
	// the position of the curert trigger close in the list
	private int closeTriggerOn;

	// take an ampersand delimited list of triggers to open per intervale
	public void setOpenTriggers(string strTriggers) {
		// make sure we have something to parse
		if (strTriggers.Trim().Length == 0)
			return;
		// parse the strings by ampersands
		string[] triggers = strTriggers.Split("&"[0]);
		// initialize the array
		openTriggers = new int[triggers.Length];
		// put the numbers in the array
		for (int i = 0; i < triggers.Length; i++)
			openTriggers[i] = int.Parse(triggers[i]);
	}
	// take an ampersand delimited list of triggers to close per interval
	public void setCloseTriggers(string strTriggers) {
		// make sure we have something to parse
		if (strTriggers.Trim().Length == 0)
			return;
		// parse the strings by ampersands
		string[] triggers = strTriggers.Split("&"[0]);
		// initialize the array
		closeTriggers = new int[triggers.Length];
		// put the numbers in the array
		for (int i = 0; i < triggers.Length; i++)
			closeTriggers[i] = int.Parse(triggers[i]);
	}
	// Use this for initialization
	void Start () {
		// start the delay
		InvokeRepeating("TimedTrigger", startDelay, interval);
	}
	// handle the timed events to open and close triggers
	void TimedTrigger() {
		// turn on the triggering
		activateTriggers = true;
		// make sure we have triggers to check and theres something in the list
		if (openTriggers != null && openTriggers.Length > 0)
			// start with the first trigger
			openTriggerOn = 0;
		else 
			openTriggerOn = -1;
		// do the same for closed triggers
		if (closeTriggers != null && closeTriggers.Length > 0)
			closeTriggerOn = 0;
		else
			closeTriggerOn = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// check to see if we are activating the triggers
		if (activateTriggers) {
			// see if anythings left on the list of open triggers and if nothing is waiting to be handled by the trigger open/close animations
			if (openTriggerOn != -1 && GameGUI.triggerOpen == 0 && openTriggers != null) {
				// make sure theres openttrigers to handle
				GameGUI.triggerOpen = openTriggers[openTriggerOn];
				// At most one open is handed out per frame. The next one waits until
				// GameGUI.triggerOpen is back to 0. An entry of 0 looks idle, so the entry after
				// it follows on the next frame. For example, "3&5" sets 3, then sets 5 once
				// triggerOpen has returned to 0.
				openTriggerOn++;
				// -1 means this pass through the list is finished. For "3&5", the index reaches 2,
				// which is not less than the length of 2.
				if (openTriggerOn >= openTriggers.Length)
					openTriggerOn = -1;
			}
			// do the same for closed triggers
			if (closeTriggerOn != -1 && GameGUI.triggerClose == 0 && closeTriggers != null) {
				// This follows the same rules as opening, but through GameGUI.triggerClose, so
				// opens and closes advance independently of each other.
				GameGUI.triggerClose = closeTriggers[closeTriggerOn];
				closeTriggerOn++;
				if (closeTriggerOn >= closeTriggers.Length)
					closeTriggerOn = -1;
			}
			// if there's nothing left to trigger then turn everything off
			if (openTriggerOn == -1 && closeTriggerOn == -1) {
				// Triggering stops only when both lists are finished. A list that is missing or
				// empty counts as finished from the start.
				activateTriggers = false;
				// TimedTrigger sets both indexes again on every interval, so these zeros are
				// overwritten before they are used. A pass that has not finished when the next
				// interval fires starts over from the first entry.
				openTriggerOn = 0;
				closeTriggerOn = 0;
			}
		}
	}
}
