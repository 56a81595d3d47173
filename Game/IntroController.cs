/*
 * Pushes this body downward each frame with a frame-scaled impulse, swaps the animation and
 * heading at 4.3 seconds, and loads a chapter-selection scene at 22 seconds.
 */
using UnityEngine;

public class IntroController : MonoBehaviour {
	public GameObject playerAnimation;
	float force = -20;

	// Use this for initialization
	void Start () {
		Invoke("FlightChange", 4.3f);
		Invoke("TransitionScene", 22f);
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<Rigidbody>().AddForce( new Vector3(0f,( force*Time.deltaTime),0f), ForceMode.Impulse);
	}
	
	void FlightChange(){
		if(!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_001")){
			playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_001");
		}
		transform.rotation = Quaternion.Euler(new Vector3(0f,100f,0f));
		force = -15f;
	}

	void TransitionScene(){
		// The scene suffix is the chapter index plus one, so globalChapter 0 loads ChooseLevel1.
		TransitionManager.Instance.LoadScene ("ChooseLevel" + (GameGUI.globalChapter + 1));
	}
}
