using UnityEngine;

public class MultipleClawClaw : MonoBehaviour {
	
	public MultipleClawDetails multipleClawDetails;
	public GameObject connectPosition;				// The object connection of the claw itself
	public AudioClip clawCloseSfx;
	
	private bool closed;							// Is claw closed

	void Start () {
	
	}

	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		// The closed latch lets each claw take one orb. Any name containing "PlasmaBall" matches,
		// including clones.
		if(!closed && other.name.IndexOf("PlasmaBall") != -1 ){			// If the plasma ball hit the claw then close the claw and attach the orb to it
			other.gameObject.transform.rotation = Quaternion.Euler(0,0,0);
			other.gameObject.transform.position = connectPosition.transform.position;
			// Kinematic, so physics no longer moves the orb off the connect point.
			other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			other.gameObject.tag = "Untagged";
			
			closed = true;
			GameGUI.dropItem = true;
			
			gameObject.GetComponent<Animation>()["Close_001"].speed = 0.4f;
			gameObject.GetComponent<Animation>().Play("Close_001");
			// The sound plays at 0.4 s and the closure is reported at 1.3 s, both timed from the
			// start of the close animation.
			Invoke ("PlaySound" , 0.4f);
			Invoke ("TriggerOpen" , 1.3f);
		}
	}
	
	void PlaySound(){
		playSfx (clawCloseSfx);
	}
	
	void TriggerOpen(){
		multipleClawDetails.clawClosed ();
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
