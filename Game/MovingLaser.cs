using UnityEngine;

/// <summary>
/// The emitter slides back and forth between two points. Its beam kills the player while
/// gamePlaying and destroys any enemy it touches.
/// </summary>
public class MovingLaser : MonoBehaviour {
	
	public GameObject batExplodeEffectPrefab;
	public AudioClip sirenSfx;
	public GameObject laserShootPoint;				// The point which we are shooting the laser from
	public float laserEffectiveDistance = 20;		// What's the distance of the light beam
	
	public Transform dummyStartPos;					// Start position for the bat
	public Transform dummyEndPos;					// End position for the bat
	
	private GameObject player;						// The player
	RaycastHit hitInfo;								// Info about where we hit
	Vector3 forward;								// For the laser I presume...LOL
	Vector3 accurateHitPointDir;					// Acccurate hit point for the laser
	
	
	private GameObject objectHit;					// Target of the laser
	private LineRenderer lineRenderer;				// The Laser's beam renderer
	private bool moving = true;						// Moving bat variable
	public float speed = 1;							// Lasers moving speed
	private float dir = 1;							// Movement direction
	
	private Vector3 moveDirection;					// Movement direction for the bat...StartPosition + EndPosition = movedirection

	void Awake(){
		player = GameObject.FindGameObjectWithTag ("Player");	// Get da playa!
	}
	
	void Start () {
		transform.position = dummyStartPos.position;			// Go to thy starting position!
	}
	
	void Update () {
			moveAndCastLaser ();
	}

	/*
	 * 	moveAndCastLaser
	 * 	- Checks the hit info for the laser and does shit with it
	 * 	- The bat castd the light beam and moves it's ass along
	 */ 
	void moveAndCastLaser(){
			
			// Move the bat!
			moveSides ();
			
			// Magic about the bat and light beam

			forward = laserShootPoint.transform.TransformDirection (new Vector3 (0, 0, -1))*laserEffectiveDistance;		// Basically
			
			// Raycast from the bat to get the hit info
			if (Physics.Raycast (laserShootPoint.transform.position, forward, out hitInfo, laserEffectiveDistance)) {
			
				// Get the hitinfo
				objectHit = hitInfo.transform.gameObject;
				accurateHitPointDir = laserShootPoint.transform.TransformDirection (new Vector3 (0, 0, -1))*hitInfo.distance;	// Accurate hit point for the light beam
				
				// For debugging
				Debug.DrawRay (laserShootPoint.transform.position, forward, Color.green);
				Debug.DrawRay (laserShootPoint.transform.position, accurateHitPointDir, Color.red);
				
				// Get Linerendered and put correct light beam to it
				lineRenderer = GetComponent<LineRenderer> ();
				lineRenderer.SetPosition (0, laserShootPoint.transform.position);
				lineRenderer.SetPosition (1, hitInfo.point);

				// If the player was hit with the light beam, then OMFG!
				if(objectHit.tag == "Player" && GameGUI.gamePlaying){
						GameGUI.playerDied = true;
						GameGUI.playerExplode = true;
						moving = false;
						if (sirenSfx){
							playSfx(sirenSfx);
					}
				}

				// If an enemy was hit, now it happens! OMFG!!!
				if(objectHit.tag == "Enemy"){
						if(batExplodeEffectPrefab){

						Instantiate(batExplodeEffectPrefab,objectHit.gameObject.transform.position,Quaternion.Euler(0,0,0));
					}
					Destroy(objectHit.gameObject);
				}
			}
	}

	void moveSides(){

		if(!moving){return;}

		// Just a position switching function thingy magigy for the story!
		if(Vector3.Distance(transform.position , dummyEndPos.position) <0.2 ){dir = -1;}
		else if(Vector3.Distance(transform.position , dummyStartPos.position) < 0.2){dir = 1;}
		
		moveDirection = (dummyEndPos.position - dummyStartPos.position);	// Move from the bat into the position
		// Motion always runs along the start-to-end line and only dir flips, so the object must
		// stay on that line, as Start guarantees.
		moveDirection = moveDirection.normalized * speed * dir;				// Set direction and speed
		transform.position += moveDirection * Time.deltaTime;				// Travelling with transform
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
