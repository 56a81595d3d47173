/*
 * Lowers the shared water object when GameGUI.triggerOpen or GameGUI.triggerClose equals this
 * object's configured number, and consumes that trigger by resetting it to zero. The water is
 * moved down one moveIncrement every timeIncrement seconds until it reaches the target depth or
 * minYPos. It also sets GameGUI.cancelTideRaise, so a raise in progress stops at its next step.
 */
using UnityEngine;

public class TriggerLowerTideDetails : MonoBehaviour {
	public AudioClip activateSfx;
	public int openTrigger;
	public int closeTrigger;
	public float lowerAmount;
	public float startDelay;
	public float timeIncrement;
	public float moveIncrement;
	public float minYPos;
	
	GameObject water;
	float targetYPos;

	// Use this for initialization
	void Start () {
		water = GameGUI.gameGui.getWater();
	}
	
	// Update is called once per frame
	void Update () {
		if (openTrigger > 0 && GameGUI.triggerOpen == openTrigger) {
			StartLoweringTide();
			GameGUI.triggerOpen = 0;
		}
		if (closeTrigger > 0 && GameGUI.triggerClose == closeTrigger) {
			StartLoweringTide();
			GameGUI.triggerClose = 0;
		}
	}

	void StartLoweringTide() {
		// The target is relative to the current height. For example, y = 5 and lowerAmount = 2
		// give a target of 3.
		targetYPos = water.transform.position.y - lowerAmount;
		GameGUI.cancelTideLower = false;
		GameGUI.cancelTideRaise = true;
		playSfx(activateSfx);
		
		// Cancelling first means a repeated trigger restarts the schedule instead of running a
		// second one alongside it.
		CancelInvoke("TideControl");
		InvokeRepeating("TideControl", startDelay, timeIncrement);
	}
	
	void TideControl() {
		// While the game is paused, steps are skipped but the repeat keeps running.
		if (!GameGUI.gamePlaying) { return; }
		if (!GameGUI.cancelTideLower && water.transform.position.y > minYPos && water.transform.position.y > targetYPos) {
			water.transform.position = new Vector3(water.transform.position.x, 
												   water.transform.position.y - moveIncrement, 
												   water.transform.position.z);
		}
		else {
			// Clearing the flag here lets a later lower start fresh after a raise has cancelled
			// this one.
			GameGUI.cancelTideLower = false;
			CancelInvoke("TideControl");
		}
		
	}
	
	void playSfx(AudioClip sfx) {
		if (GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Stop();
		}
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		GetComponent<AudioSource>().Play();
	}
}
