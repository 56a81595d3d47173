using UnityEngine;

public class MoveParticle : MonoBehaviour {
	
	public GameObject triggerPos;
	
	// Use this for initialization
	void Start () {
		
		triggerPos = GameObject.FindWithTag("trigger");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// It re-aims every frame, so it follows the first trigger-tagged object even if that
		// moves, at 10 units per second.
		transform.LookAt(triggerPos.transform.position);
		transform.position += transform.forward * 10 * Time.deltaTime;
		
	}
}
