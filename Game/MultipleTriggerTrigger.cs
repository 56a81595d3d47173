using UnityEngine;

/// <summary>
/// Waits until every listed trigger id has appeared in GameGUI.triggerOpen, then fires its own open
/// and close triggers.
/// </summary>
public class MultipleTriggerTrigger : MonoBehaviour {
	
	public int openTrigger;							// The trigger should it call when all other triggers are true
	public int closeTrigger;						// The trigger that it should call after all true
	public AudioClip gearSfx;
	
	int[] activateTriggers;							// ID's of the triggers that must be true before this trigger can be true
	/// <summary>
	/// Each entry holds its trigger id while pending and 0 once fired.
	/// </summary>
	int[] activateTriggersActivated;				// ID and activated state of the triggers that must be true
	
	// Use this for initialization
	void Start () {
	
	}

	void Update () {
		// Nothing happens until setActivateTriggers has run.
		if(GameGUI.triggerOpen > 0 && activateTriggers != null ){				// If triggeropen is anything but 0 and we have something to check
			
			// Check if the trigger exists within our id's
			for(int activateCounter = 0; 	activateCounter < activateTriggers.Length; 	activateCounter ++){

				// If it did, then activate that id	
				if(GameGUI.triggerOpen == activateTriggers[activateCounter]){
					activateTriggersActivated[activateCounter] = 0;						// Basically false before true
					// Resetting to 0 consumes the trigger, so later readers of triggerOpen do not
					// see it.
					GameGUI.triggerOpen = 0;
					if(gearSfx){
						playSfx(gearSfx);
					}
				}
			}
			
			// Check if all triggers are true yet
			for(int triggerCheck=0; triggerCheck < activateTriggers.Length; triggerCheck ++){
				if(activateTriggersActivated[triggerCheck] != 0){							// If not all of them are true then we out
					return;
				}
			}
			
			// Reset the triggers back to false
			for(int triggerCheck=0; triggerCheck < activateTriggers.Length; triggerCheck ++){
				// The ids are restored so the set can be completed again.
				activateTriggersActivated[triggerCheck] = activateTriggers[triggerCheck];
			}
			
			// If all the triggers were true then open the right trigger
			if(openTrigger > 0 ){
				GameGUI.triggerOpen = openTrigger;
			}
			if(closeTrigger > 0 ){
				GameGUI.triggerClose = closeTrigger;
			}
		}
	}

	/*
	 * 	setActivateTriggers
	 * 	- Sets the target triggers which it must wait until they are activated
	 * 	  triggers are separated with & signs
	 * 
	 * 	* This just occurs when we load a chapter
	 */ 
	public void setActivateTriggers(string strTriggers)
	{
		// Example: "3&7" gives ids {3,7}, both pending. int.Parse throws on an empty or
		// non-numeric piece, such as a trailing "&". An id of 0 counts as already fired.
		string[] triggerIds = strTriggers.Split ("&" [0]);				// Splitted by &
		activateTriggers = new int[triggerIds.Length];					// For the triggers to be activated and it's not done yet
		activateTriggersActivated = new int[triggerIds.Length];			// For the triggers to be activated and it is done
		
		// Set them to the new array sizes
		for(int triggerCheck=0; 	triggerCheck < triggerIds.Length; 	triggerCheck ++){
			activateTriggers[triggerCheck] = int.Parse(triggerIds[triggerCheck]);
			activateTriggersActivated[triggerCheck] = int.Parse(triggerIds[triggerCheck]);
		}
	}
	
	///
	/// Calls
	///
	
	void playSfx(AudioClip sfx){
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if (!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
}
