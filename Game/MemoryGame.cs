using UnityEngine;

/// <summary>
/// Shows a random sequence of gamesTurns lights, then lets the player repeat it on the four
/// switches. A full correct repeat sets GameGUI.triggerOpen.
/// </summary>
public class MemoryGame : MonoBehaviour {

	public int gamesTurns = 4;						// Total playing turns
	public LightSwitch redLightSwitch;				// Reference to the red light switch
	public LightSwitch greenLightSwitch;			// Reference to the green light switch
	public LightSwitch blueLightSwitch;				// Reference to the blue light switch
	public LightSwitch yellowLightSwitch;			// Reference to the yellow light switch
	public GameObject grip;							// Reference to the grip so we can play an animation
	public int openTrigger;							// What trigger will be fired when we enter the correct memory game sequence

	public AudioClip switchSfx;

	int[] lightsToPlay;				// Which lights are we going to play with

	bool isPlaying = false;			// Are we in the playing switch on sequence
	bool isActivate = false;		// Are we in the playing switch sequence

	int flashingLight = 0;			// What light are we currently flashing
	int playingLight = 0;			// What light are we currently in


	void Start(){
		// Create the array for the full game wioth the total playing turns
		lightsToPlay = new int[gamesTurns];

		// If the game is the introduction level play the whole sequence automaticlt
		if(GameGUI.gameGui && GameGUI.gameGui.introScene){
			// In the intro scene the round starts by itself after 10 seconds.
			Invoke("SwitchOn",10);
		}
	}

	void Update () {
	
	}

	/*
	 * 	SwitchOn
	 * 	- The player just switched the main switch for the game
	 * 	  so we gotta play a sequence sound and move the switch down
	 * 	  then we gotta create our memory sequence and flash the initial light
	 */ 
	public void SwitchOn (){
		// While a round runs, further presses of the main switch are ignored, so the sequence
		// cannot restart midway.
		if(isPlaying == false ){
			
			// Create the memory sequence of random lights so we can play it
			int previousLightPushed = 0;
			for (int x = 0 ; x < gamesTurns ; x ++){
				
				// Make new random lights until a non previous one is found
				do{
					// The integer Random.Range excludes its max, giving 1 to 4 to match the cases
					// below. The loop forbids the same light twice in a row: 2,4,2,1 is allowed,
					// 3,3 is not.
					lightsToPlay[x] = Random.Range(1,5);
				}
				while(lightsToPlay[x] == previousLightPushed);
				previousLightPushed = lightsToPlay[x];
			}
			
			FlipDown ();
			playSfx (switchSfx);
			
			isPlaying = true;								// Yst basically
			isActivate = false;
			
			flashingLight = 0;								// Start flashing the first light
			playingLight = 0;								// Start waiting for the first light to be pressed
			
			Invoke ("FlashTheLight" , 1.1f);				// Flash a light
		}
	}

	/*
	 * 	FlashTheLight
	 * 	- Go through all of the memory sequence and show it to the player
	 * 	- Once has ran out of the sequence then we gotta make the switches useable
	 */ 
	public void FlashTheLight(){
		
		// Flash the current light
		switch(lightsToPlay[flashingLight]){
			case 1:
				redLightSwitch.FlashTheLight ();
				break;
			case 2:
				greenLightSwitch.FlashTheLight ();
				break;
			case 3:
				blueLightSwitch.FlashTheLight ();
				break;
			case 4:
				yellowLightSwitch.FlashTheLight ();
				break;
		}
		flashingLight ++;	// Shift to the next light

		// The switches unlock 1.3 s after the last flash, the same spacing as between flashes.
		if(flashingLight >= gamesTurns ){		// If we came to the end of the sequence 
			Invoke ("ActivateSwitches" , 1.3f);
		}
		else{
			Invoke ("FlashTheLight" , 1.3f);
		}

	}

	/*
	 * 	checkNextLight
	 * 	- Checks if we pressed the correct light (the one we gotta push next from the sequence)
	 * 	  so this must check with the lights when pushed, if they call this ingame
	 */
	public bool checkNextLight(int lightNumber){
		
		
		// This does not advance the position. The caller must call AdvancePlayingLight after a
		// correct press.
		if(lightsToPlay[playingLight] == lightNumber ){	// If the light pressed is the correct next one
			return true;
		}
		else{
			return false;
		}
	}

	/*
	 * 	AdvancePlayingLight
	 * 	- This will occur when the player already pushed the correct light and we just
	 * 	  gotta check if this was the last halve-step, and if so, open the door
	 */ 
	public void AdvancePlayingLight(){
		// Presses made before ActivateSwitches do not count.
		if(isActivate == true){
			playingLight ++;	// Advancing the playing light
			
			// With gamesTurns 4, the fourth correct press makes playingLight 4 and opens the door.
			if(playingLight == gamesTurns ){		// If the player pushed all lights correct
				GameGUI.triggerOpen = openTrigger;	// Open the door
				KillSwitches();						// Kill the lights
			}
		}
	}

	/*
	 * 	KillSwitches
	 * 	- This will kill all switches so the player cannot use them till
	 * 	  he calls again the switch down
	 */ 
	public void KillSwitches (){
		// Resetting everything here lets SwitchOn start a fresh round.
		redLightSwitch.FlipDown ();
		greenLightSwitch.FlipDown ();
		blueLightSwitch.FlipDown ();
		yellowLightSwitch.FlipDown ();
		FlipUp ();
		
		isPlaying = false;						// Basically turn off the memory game
		isActivate = false;
		
		flashingLight = 0;
		playingLight = 0;
	}

	/*
	 * 	ActivateSwitches
	 * 	- Activate the switches make them illuminate so the player can use them,
	 * 	  this occurs after the player presses the first switch, if they are going to
	 * 	  play the memory sequence
	 */ 
	public void ActivateSwitches (){
		playingLight = 0;
		
		redLightSwitch.FlipUp ();
		greenLightSwitch.FlipUp ();
		blueLightSwitch.FlipUp ();
		yellowLightSwitch.FlipUp ();
		
		isActivate = true;
	}

	/*
	 * 	canActivate
	 * 	- Just a call so the lightswitch can check if it can flip on in the first place
	 */ 	public bool canActivate (){
		// True from SwitchOn until KillSwitches, including while the sequence is still flashing.
		return isPlaying;
	}

	///
	/// Some presentation and sound functions
	///

	void FlipDown(){
		// Speed 2 plays the clip at double speed.
		grip.GetComponent<Animation>()["MoveDown"].speed = 2;
		grip.GetComponent<Animation>().Play ("MoveDown");
	}
	void FlipUp(){
		grip.GetComponent<Animation>()["MoveUp"].speed = 2;
		grip.GetComponent<Animation>().Play ("MoveUp");
	}
	void playSfx(AudioClip sfx){
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if (!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
}
