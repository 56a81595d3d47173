/*
 * A gauge bar that reacts when GameGUI.gaugeId names its own id. It adds GameGUI.energyChange,
 * clamps the energy between zero and its starting value, and clears gaugeId so the change applies
 * once. It then rescales the bar and plays an up or down sound. Reaching targetEnergy sets
 * GameGUI.triggerOpen and leaving it sets triggerClose, each only on the transition.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{
	public int gaugeId;
	public int openTrigger;
	public int closeTrigger;
	public int startEnergy;
	public int targetEnergy;
	private bool onTarget = false;
	private int totalEnergy;
	private float initEnergyHeight;
	private Vector3 energyLevelPos;
	private Vector3 energyLevelScale;
	public GameObject energyLevel;
	public GameObject energyLines;
	
	public AudioClip guageUpSfx;
	public AudioClip guageDownSfx;
	
	void Start ()
	{
		energyLevelScale = energyLevel.GetComponent<Renderer>().transform.localScale;
		// The starting energy is also the maximum, and the marker line sits at target/total: a
		// target of 3 out of 6 puts it at height 0.5.
		totalEnergy = startEnergy;
		if (energyLevel) {
			initEnergyHeight = energyLevel.transform.localScale.y;
		}
		if (energyLines) {
			Vector3 pos = energyLines.GetComponent<Renderer>().transform.localPosition;
			float targetY = ((float)targetEnergy / (float)totalEnergy);
			energyLines.GetComponent<Renderer>().transform.localPosition = new Vector3 (pos.x, targetY, pos.z);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A gauge with id 0 never responds, since 0 is the cleared value.
		if (gaugeId > 0 && GameGUI.gaugeId == gaugeId) {
			startEnergy += GameGUI.energyChange;
			if (startEnergy > totalEnergy) {
				startEnergy = totalEnergy;
			}
			if (startEnergy < 0) {
				startEnergy = 0;
			}
			GameGUI.gaugeId = 0;
			rescaleEnergyLevel ();
			
			if (GameGUI.energyChange > 0 && guageUpSfx) {
				playSfx (guageUpSfx);
			}
			
			if (GameGUI.energyChange < 0 && guageDownSfx) {
				playSfx (guageDownSfx);
			}
			
			if (startEnergy == targetEnergy) {
				if (!onTarget) {
					onTarget = true;
					if (openTrigger != 0) {
						GameGUI.triggerOpen = openTrigger;
					}
				}
			} else {
				if (onTarget) {
					onTarget = false;
					if (closeTrigger != 0) {
						GameGUI.triggerClose = closeTrigger;
					}
				}
			}
		}
	}
	
	private void rescaleEnergyLevel ()
	{
		// Height scales linearly from the initial height: energy 3 of 6 with initial height 2
		// gives 1.
		float newHeight = ((float)startEnergy * initEnergyHeight / (float)totalEnergy);
		energyLevel.transform.localScale = new Vector3 (energyLevelScale.x, newHeight, energyLevelScale.z);
	}
	
	void playSfx (AudioClip sfx)
	{
		if (GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Stop ();
		}
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		GetComponent<AudioSource>().Play ();
	}
}
