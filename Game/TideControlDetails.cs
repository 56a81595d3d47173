using UnityEngine;

// This class manages the movement of the water to emulate tides

public class TideControlDetails : MonoBehaviour {
	// setting whether it is risisng or nor on start up
	public bool rising;
	// setting when start the movement to emuate tides
	public float startDelay;
	// setting the increment timeing
	public float timeIncrement;
	// setting the icrement movement amount
	public float moveIncrement;
	// upper most positon the tide rises to
	public float topYPos;
	// the lower most position the tide falls too
	public float bottomYPos;
	// the amount of time the tide pauses at either the top or bottom before it swtiches directions
	public float switchTideDelay;
	// gameObject we are moving is the water
	private GameObject water;

	// Use this for initialization
	void Start () {
		// The water object is looked up once here, so a TideControl tick before Start has run
		// would have no water to move.
		water = GameGUI.gameGui.getWater();
		// The first tick comes after startDelay and then every timeIncrement. Ticks keep firing
		// while the game is not playing, but they move nothing.
		InvokeRepeating ("TideControl", startDelay, timeIncrement);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// this function causes the water to rise and fall, emulating tides
	void TideControl () {
		// we only want the tide to rise and fall when the players are playing
		if (GameGUI.gamePlaying) {
			// if the water is in the rising motion
			if (rising) {
				// if water is less then the top tide height
				if (water.transform.position.y < topYPos) {
					// move the water up
					water.transform.position = new Vector3(water.transform.position.x, water.transform.position.y + moveIncrement, water.transform.position.z);
				}
				else {
					// stop moving up
					rising = false;
					// The size check runs before the move, so the water can end up above topYPos
					// by up to moveIncrement. For example, y 9.8, top 10 and step 0.5 give 10.3.
					// The tick that switches direction moves nothing, which makes a one-step pause
					// at each end.
					CancelInvoke("TideControl");
					// Restarting the schedule puts the next step one timeIncrement after the
					// switch.
					InvokeRepeating ("TideControl", timeIncrement, timeIncrement);
				}
			}
			else {
				// if the water is grearter then the bottom tidel height
				if (water.transform.position.y > bottomYPos) {
					// move the water down
					water.transform.position = new Vector3(water.transform.position.x, water.transform.position.y - moveIncrement, water.transform.position.z);
				}
				else {
					// stop moving down
					rising = true;
					CancelInvoke("TideControl");
					InvokeRepeating ("TideControl", timeIncrement, timeIncrement);
				}
			}
		}
	}
}
