using UnityEngine;

public class ColliderTriggerDetail : MonoBehaviour {


	public int openTrigger;
	public int closeTrigger;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
		
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" || other.tag == "Player2") {
			// Zero means unused. Entering overwrites any value still waiting in the shared slot.
			if (openTrigger > 0) {
					GameGUI.triggerOpen = openTrigger;
			}
			if (closeTrigger > 0) {
					GameGUI.triggerClose = closeTrigger;
			} 
				
		}
	} 
}
