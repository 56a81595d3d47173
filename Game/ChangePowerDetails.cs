/*
 * Turns shared trigger ids into gauge energy changes: a matching open id posts minus lightEnergy,
 * a matching close id posts plus lightEnergy, both for gaugeId, and each clears its slot.
 */
using UnityEngine;

public class ChangePowerDetails : MonoBehaviour {
	public int openTrigger;
	public int closeTrigger;
	
	public int lightEnergy;
	public int gaugeId;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (openTrigger > 0 && GameGUI.triggerOpen == openTrigger ) {
			GameGUI.gaugeId = gaugeId;
			GameGUI.energyChange = -lightEnergy;
			GameGUI.triggerOpen = 0; 
		}
		if (closeTrigger > 0 && GameGUI.triggerClose == closeTrigger) {
			GameGUI.gaugeId = gaugeId;
			GameGUI.energyChange = lightEnergy;
			GameGUI.triggerClose = 0; 
		}
	}
}
