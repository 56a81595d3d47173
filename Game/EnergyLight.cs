/*
 * Drives a bulb between on and off in response to shared trigger ids, switching its light, three
 * bulb materials and filament material, and posting an energy change for gaugeId. Turning on posts
 * minus lightEnergy and turning off posts plus lightEnergy.
 */
using UnityEngine;

public class EnergyLight : MonoBehaviour {
	
	public Material lightMat1ON;
	public Material lightMat1OFF;
	public Material lightMat2ON;
	public Material lightMat2OFF;
	public Material lightMat3ON;
	public Material lightMat3OFF;
	public Material filamentOFF;
	private Material filamentInit;
	public Light lightSource;
	public GameObject bulb;
	public GameObject filament;
	private Material[] bulbMaterials;
	public int openTrigger;
	public int closeTrigger;
	public int lightEnergy;
	public int gaugeId;
	
	private bool lightOn = false;
	
	// Use this for initialization
	void Start () {
		// The material array is cached once and written back whole, since changing the array alone
		// does not update the renderer; the bulb needs at least three materials.
		bulbMaterials = bulb.GetComponent<Renderer>().materials;
		// The filament's starting material is saved before the first TurnLightOff so that turning
		// on can restore it.
		filamentInit = filament.GetComponent<Renderer>().material;
		
		TurnLightOff();
	}
	
	// Update is called once per frame
	void Update () {
		// An open id is consumed only when the light is off; while it is on, the id stays in the
		// slot.
		if (lightOn == false && openTrigger > 0 && GameGUI.triggerOpen == openTrigger) {
			TurnLightOn();
			GameGUI.gaugeId = gaugeId;
			GameGUI.energyChange = -lightEnergy;
			GameGUI.triggerOpen = 0; 
		}
		if (lightOn == true && closeTrigger > 0 && GameGUI.triggerClose == closeTrigger) {
			TurnLightOff();
			GameGUI.gaugeId = gaugeId;
			GameGUI.energyChange = lightEnergy;
			GameGUI.triggerClose = 0; 
		}
	}
	
	public void TurnLightOn() {
		lightOn = true;
		lightSource.enabled = true;
		// Slot 2 takes the first material pair, slot 0 the second and slot 1 the third.
		bulbMaterials[2] = lightMat1ON;
		bulbMaterials[0] = lightMat2ON;
		bulbMaterials[1] = lightMat3ON;
		bulb.GetComponent<Renderer>().materials = bulbMaterials;
		filament.GetComponent<Renderer>().material = filamentInit;
	}

	public void TurnLightOff() {
		lightOn = false;
		lightSource.enabled = false;
		bulbMaterials[2] = lightMat1OFF;
		bulbMaterials[0] = lightMat2OFF;
		bulbMaterials[1] = lightMat3OFF;
		bulb.GetComponent<Renderer>().materials = bulbMaterials;
		filament.GetComponent<Renderer>().material = filamentOFF;
	}
}
