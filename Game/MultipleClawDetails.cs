using UnityEngine;

public class MultipleClawDetails : MonoBehaviour {
	
	public GameObject[] claws;					// The claws
	public int totalClaws;						// How many claws should there be closed
	public int openTrigger;						// Triggeri if all claws are closed
	
	private int clawsClosed;					// How many claws are closed


	void Start () {
	
	}

	void Update () {
	
	}

	/*
	 * 	clawClosed
	 * 	- A claw has been closed
	 * 
	 * 	* runs from the claw detail script
	 */ 
	public void clawClosed(){
		// The door opens only on exact equality, so totalClaws above the number of claws that can
		// close means it never opens.
		clawsClosed ++;
		if(clawsClosed == totalClaws ){				// If all of the claws are closed
			GameGUI.triggerOpen = openTrigger;		// Open the trigger
		}
	}
}
