/*
 * A spinning, pulsing pickup that adds dynamiteToAdd to GameGUI's dynamite count when the player
 * touches it, then plays a sound, shows a prepared effect and destroys itself.
 */
using UnityEngine;

public class Dynamite : MonoBehaviour
{
	public GameObject pickupEffectPrefab;
	public AudioClip collectSound;
	private bool collected = false;
	public int dynamiteToAdd;
	private GameHud gameHud;
	private GameObject pickupEffect;
	private bool nightSet = false;
	private bool growing = true;
	private int scaleCounter = 0;
	public float scaleFactor = 0.0013f;
	
	
	void Awake() {
		if(pickupEffectPrefab) {
			// The effect is created hidden at spawn as its own object, so it is not destroyed
			// along with this pickup.
			pickupEffect = (GameObject)Instantiate(pickupEffectPrefab, transform.position, Quaternion.Euler(0,0,0));
			pickupEffect.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 57 degrees per second.
		transform.Rotate(Vector3.up, 57 * Time.deltaTime);
		ScaleMe();
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			Pickup();
		}
	}
	
	private void Pickup() {
		// collected prevents a second count if another trigger event arrives before Destroy takes
		// effect.
		if(!collected) {
			GameGUI.dynamite += dynamiteToAdd;
			collected = true;
			if(collectSound)	AudioSource.PlayClipAtPoint(collectSound, transform.position);
			if(pickupEffect)	pickupEffect.SetActive(true);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Grows by scaleFactor for 30 frames, then shrinks for 30; with 0.0013 it peaks at 0.039 above
	/// the start scale.
	/// </summary>
	private void ScaleMe() {
		if(growing) {
			gameObject.transform.localScale += new Vector3(scaleFactor, scaleFactor, scaleFactor);
			scaleCounter++;
			if(scaleCounter == 30) {
				growing = false;
			}
		}
		else {
			gameObject.transform.localScale -= new Vector3(scaleFactor, scaleFactor, scaleFactor);
			scaleCounter--;
			if(scaleCounter == 0) {
				growing = true;
			}
		}
	}
}
