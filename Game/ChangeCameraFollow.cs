/*
 * When the player enters this trigger, finds the main camera's CameraFollow and points it at the
 * player with this object's offset and follow speed.
 */
using UnityEngine;

public class ChangeCameraFollow : MonoBehaviour
{	
	public Vector3 targetOffset = new Vector3(0, 3.5f, 7);
	public float followSpeed = 6;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
			if(camera) {
				CameraFollow camFol = camera.GetComponent<CameraFollow>();
				if(camFol) {
					// The player is found again by tag, not taken from the collider that entered.
					camFol.target = GameObject.FindGameObjectWithTag("Player").transform;
					camFol.targetOffset = targetOffset;
					camFol.followSpeed = followSpeed;
				}
			}
		}
	}
}
