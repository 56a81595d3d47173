/*
 * Makes a spinning, pulsing pickup that, when an object tagged Player enters its trigger, lowers
 * the shared GameGUI.drowningTime by subtractTime, plays a sound and an effect, and then destroys
 * itself. Night lighting is chosen once in Start from GameGUI.isNight, and the pulse is driven
 * from Update through ScaleMe.
 */
using UnityEngine;

public class AirBubble : MonoBehaviour {
	
	public GameObject pickupEffectPrefab;
	public AudioClip collectSound;
	private bool collected;
	public GameObject innerLight;
	public float subtractTime;
	private GameHud gameHud;
	public float scaleFactor = 0.0013f;
	private GameObject pickupEffect;
	private bool nightSet;
	private bool growing = true;
	private int scaleCounter;
	
	void Awake() {
		if (pickupEffectPrefab) {
			// The effect is spawned up front as a separate, inactive object, so it is not
			// destroyed along with the bubble in Pickup.
			pickupEffect = (GameObject) Instantiate(pickupEffectPrefab, transform.position, Quaternion.Euler(0, 0, 0));
			pickupEffect.SetActive(false);
		}
	}
	
	void Start() {
		if (GameGUI.isNight == true) {
			if (innerLight)
				innerLight.SetActive(true);
			nightSet = true;
		} else {
			if (innerLight)
				innerLight.SetActive(false);
			nightSet = false;
		}
			
	}
	
	void Update () {
		transform.Rotate(Vector3.up, Time.deltaTime*57);
		transform.Rotate (Vector3.left, Time.deltaTime*23);
		ScaleMe();
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			Pickup();
		}
	}

	void Pickup () {
		// Destroy takes effect later, so this flag stops a second trigger in the same frame from
		// subtracting time twice.
		if (!collected) {
			GameGUI.drowningTime -= subtractTime;
			// Keeps drowningTime at 0.1 or more.
			if (GameGUI.drowningTime < 0.1f)
				GameGUI.drowningTime = 0.1f;
			collected = true;
			if (collectSound) {
				AudioSource.PlayClipAtPoint(collectSound, transform.position);
			}
			if (pickupEffect) {
				pickupEffect.SetActive(true);
			}
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Counts frames rather than time: 30 frames growing, then 30 shrinking, so the scale peaks at
	/// 30 × 0.0013 = 0.039 above its start and returns to it.
	/// </summary>
	void ScaleMe() {
		if (growing == true) {
			gameObject.transform.localScale += new Vector3(scaleFactor, scaleFactor, scaleFactor);
			scaleCounter++;
			if (scaleCounter == 30) {
				growing = false;
			}
		} else {
			gameObject.transform.localScale -= new Vector3(scaleFactor, scaleFactor, scaleFactor);
			scaleCounter--;
			if (scaleCounter == 0) {
				growing = true;
			}
		}
	}
}
