/*
 * One light switch in a memory game; pressing it asks the MemoryGame whether this light is next in
 * the sequence. A right press lights the bulb, plays the switch sound and flips the grip, and the
 * light turns off after 0.6 s; until then, switching blocks further presses. A wrong press plays a
 * failure sound, spawns an effect and calls KillSwitches. Every TurnLightOff, including the one in
 * Start, calls AdvancePlayingLight.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour
{
	public MemoryGame memoryGame;
	public int lightNumber;
	public AudioClip switchSfx;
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
	public GameObject grip;
	private bool switching;
	private Material[] bulbMaterials;
	public AudioClip badSwitchSfx;
	public GameObject badSwitchEffect;
	
	// Use this for initialization
	void Start ()
	{
		// Renderer.materials returns a copy, so the array is cached, edited by slot and assigned
		// back whole.
		bulbMaterials = bulb.GetComponent<Renderer>().materials;
		filamentInit = filament.GetComponent<Renderer>().material;
		TurnLightOff ();
		FlipDown ();
	}
	
	public void TurnLightOn ()
	{
		if(memoryGame.canActivate() && !switching) {
			if (memoryGame.checkNextLight(lightNumber)) {
				lightSource.enabled = true;
				// Slot 2 takes the first material pair, slot 0 the second and slot 1 the third.
				bulbMaterials [2] = lightMat1ON;
				bulbMaterials [0] = lightMat2ON;
				bulbMaterials [1] = lightMat3ON;
				bulb.GetComponent<Renderer>().materials = bulbMaterials;
				filament.GetComponent<Renderer>().material = filamentInit;
				playSfx (switchSfx);
				// The grip moves down now and up at 0.4 s, and the light goes off at 0.6 s.
				Invoke ("FlipUp", 0.4f);
				Invoke ("TurnLightOff", 0.6f);
				FlipDown();
				switching = true;
			} else {
				playSfx(badSwitchSfx);
				if (badSwitchEffect) {
					Instantiate (badSwitchEffect, new Vector3 (bulb.transform.position.x, bulb.transform.position.y, 20.7f), Quaternion.Euler (270, 0, 0));
				}
				memoryGame.KillSwitches();
			}
		}
	}
	
	/// <summary>
	/// Lights the bulb without checking the sequence or setting switching, and turns it off after
	/// 0.8 s.
	/// </summary>
	public void FlashTheLight() {
		lightSource.enabled = true;
		bulbMaterials [2] = lightMat1ON;
		bulbMaterials [0] = lightMat2ON;
		bulbMaterials [1] = lightMat3ON;
		bulb.GetComponent<Renderer>().materials = bulbMaterials;
		filament.GetComponent<Renderer>().material = filamentInit;
		playSfx (switchSfx);
		Invoke ("TurnLightOff", 0.8f);		
	}
	
	public void FlipDown ()
	{
		grip.GetComponent<Animation>()["MoveDown"].speed = 2.7f;
		grip.GetComponent<Animation>().Play ("MoveDown");
	}
	
	public void FlipUp ()
	{
		grip.GetComponent<Animation>()["MoveUp"].speed = 2.7f;
		grip.GetComponent<Animation>().Play ("MoveUp");
		
	}
	
	public void TurnLightOff ()
	{
		lightSource.enabled = false;
		bulbMaterials [2] = lightMat1OFF;
		bulbMaterials [0] = lightMat2OFF;
		bulbMaterials [1] = lightMat3OFF;
		bulb.GetComponent<Renderer>().materials = bulbMaterials;
		filament.GetComponent<Renderer>().material = filamentOFF;
		switching = false;
		memoryGame.AdvancePlayingLight();
	}
	
	void Update ()
	{
	}
	
	void playSfx (AudioClip sfx)
	{
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play ();
		}
	}
}
