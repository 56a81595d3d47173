/*
 * Drives the player character of a side-on digging level, where play happens in the X/Y plane near
 * z = 20. Update reads raw input into lastH/lastV and handles drowning, death and dropped-item
 * flags set on the static GameGUI. It also starts CheckDirt, which carves dirt around the player.
 * FixedUpdate then moves the body through CharacterMotor and picks animations from the walking,
 * flying, swimming or grabbing state, switching the capsule between an upright walking shape and a
 * flat flying shape. Death paths call Die, then usually Freeze and an invoked Restart, while
 * GameWon freezes the player into a looping victory cycle. Dynamite runs ExplodeStuff, then
 * Explode after 1.2 s, then ClearExplode, unless CancelExplode stops it first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake fetches CharacterMotor with GetComponent, so this attribute makes Unity add one when the
/// script is attached.
/// </summary>
[RequireComponent(typeof(CharacterMotor))]

public class PlayerMove : MonoBehaviour {
	public ToolManager toolManager;
	public GameHud gameHud;
	public GameObject playerAnimation;
	/// <summary>
	/// Cleared only by Die. Once false, GameTimer, Update, FixedUpdate and the trigger handlers all
	/// stop acting.
	/// </summary>
	private bool isAlive = true;
	/// <summary>
	/// True selects ground mode: gravity on and an upright capsule. False selects flying mode:
	/// gravity off and a capsule lying along z. Update copies it into GameGUI.walking every frame.
	/// </summary>
	private bool walking = true;
	public GameObject rubble;
	public DynamicRockSculpting dynamicRockSculpting;
	public DynamicDirtSculpting dynamicDirtSculpting;
	public FadePlane fadePlane;
	public CameraFollow cameraFollow;
	public GameObject moleExplodeEffectPrefab;
	public GameObject boulderExplodeEffectPrefab;
	public GameObject dynamiteExplodeEffectPrefab;
	public GameObject laserExplodeEffectPrefab;
	public GameObject dynamite;
	public GameObject target;
	public GameObject carrySphere;
	public StickyStickStuckPackage.StickyStickStuck carrySphereStickyStickStuck;
	public FixedJoint fixedJoint;
	/// <summary>
	/// Set by GrabItem and cleared by DropItem. While true, FixedUpdate's grab branch takes over
	/// animation and CheckDirt is skipped if the carry sphere holds something.
	/// </summary>
	private bool grabbing = false;
	public GameObject spotLight, pointLight;
	public GameObject rightEye, leftEye;
	public GameObject rightFin, leftFin;
	public AudioClip digSound, boulderHitSound, sirenSound, laserDeathSound, waterDeathSound, levelWonSound;
	public AudioClip[] eatKeySfx;
	public AudioClip portalSfx, punchedSfx;
	public AudioClip startCarrySfx;
	public GameObject spookyBackgroundPrefab;
	/// <summary>
	/// Static, so it survives scene reloads, which is why Awake resets it. It goes false while any
	/// input axis is held and true again the frame input is released. OnTriggerStay reads it for
	/// noise detectors.
	/// </summary>
	public static bool playerIsSilent = true;
	/// <summary>
	/// The previous frame's raw axis values. FixedUpdate reads them for animation choice, portals
	/// read them for direction, and Freeze zeroes them.
	/// </summary>
	public static float lastH, lastV;

    /// <summary>
    /// Position in the victory animation cycle driven by RotateEndAnimation; GameWon seeds it with
    /// 1 or 3.
    /// </summary>
    private int lastEndAnim = 1;
    
    public Transform mainCam;
	public Transform floorChecks;

	public float accel = 70f;				// how fast to reach max speed
	public float airAccel = 18f;			// how fast to reach max speed while airborne
	public float decel = 7.6f;				// how fast to stop when no directional imput is given
	public float airDecel = 1.1f;			// how fast to stop when no directional imput is given while airborne
	[Range(0.0f, 5.0f)]
	public float rotateSpeed = .7f;			// how fast to rotate
	[Range(0.0f, 5.0f)]
	public float airRotateSpeed = .4f;		// how fast to rotate while airborne
	public float maxSpeed = 9f;				// max speed player can reache

	public float slopeLimit = 40f;			// don't jump if slope of ground is higher
	public float slideAmount = 35f;			// how much you'll slide on slopes
	public float movingPlatformFriction = 7.7f;

	private bool grounded = false;			// are we con the ground?
    private Transform[] floorCheckers;		// array of child origin points used to cast the checking rays
	private float airPressTime;				// used for jumping higher when holding jump button
	private float groundedCount;			// makes it possible to perform a 'walk off' jump.
	/// <summary>
	/// These three are re-chosen at the start of each Update input step from grounded, which the
	/// previous FixedUpdate set.
	/// </summary>
	private float curAccel;
	private float curDecel;
	private float curRotateSpeed;
	private float slope;					// the slope of the ground
	private Vector3 direction;				// the WASD or arrows directions
	private Vector3 moveDirection;			// the actual forward movement direction, with camera data manipulated in
	private Vector3 direction2;				// the WASD or arrows directions
	private Vector3 moveDirection2;			// the actual forward movement direction, with camera data manipulated in
	private Vector3 movingObjSpeed;			// the speed we're gaining fromt he moving object we're standing on
	/// <summary>
	/// Screen-space point 2.5 units ahead in the input direction, refreshed in FixedUpdate only
	/// while input is held.
	/// </summary>
	public Vector3 showCrossHair;
	private AudioSource audioSource;
	private CharacterMotor characterMotor;
	private CharacterController characterController;
	private CapsuleCollider capsuleCollider;
	/// <summary>
	/// True while the looping dig clip was started by TrySculpt or DestroyDirt. FixedUpdate and Die
	/// pause the audio only when this is set.
	/// </summary>
	private bool playingDig = false;
	/// <summary>
	/// Becomes true once a walking player touches ground, and Start sets it for airborne starts.
	/// While it is false, only up input can switch a walking player to flight.
	/// </summary>
	private bool landed;


	/// <summary>
	/// Wall-clock seconds since the Unix epoch of the latest dig, and 0 until the first dig.
	/// FixedUpdate treats the player as sculpting for 0.7 s after it.
	/// </summary>
	public double lastSculptTime = 0;
	/// <summary>
	/// Two-step instruction dismissal: releasing input while instructions show arms this flag, and
	/// the next input after that hides them.
	/// </summary>
	private bool hideInstructions = false;

	/// <summary>
	/// Resets statics that outlive a scene reload, creates a fallback floor check, and puts the
	/// player in walking mode before Start may switch it to flying.
	/// </summary>
	void Awake() {
		lastH = 0f;
		lastV = 0f;

		playerIsSilent = true;

		GameGUI.lightOn = false;
		carrySphere.SetActive(false);
		// create floorChecks Empty object, if one wasn't assigned
		if (!floorChecks) {
			floorChecks = new GameObject().transform;
			floorChecks.name = "FloorChecks";	
			floorChecks.parent = transform;
			floorChecks.position = transform.position;
			// create base floorCheck
			GameObject check = new GameObject();
			check.name = "Check1";	
			check.transform.parent = floorChecks;
			check.transform.position = transform.position;
			Debug.LogWarning("No 'floorChecks' assigned to PlayerMove script, so a single floorcheck has been created", floorChecks);
		}
		// is this transform tagged as the player? if not, set it to
		if (tag != "Player") {
			tag = "Player";
			Debug.LogWarning("PlayerMove script assigned to object without the tag 'Player', tag has been assigned automatically", transform);
		}
		if (rubble) {
			rubble.SetActive(false);
		}
		if (rightFin) {
			rightFin.SetActive(false);
		}
		if (leftFin) {
			leftFin.SetActive(false);
		}
		// FindGameObjectWithTag returns null when no object carries the tag, and the .transform
		// access would then throw, so the scene needs a MainCamera-tagged object.
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		characterMotor = GetComponent<CharacterMotor>();
		characterController = GetComponent<CharacterController>();
		capsuleCollider = GetComponent<CapsuleCollider>();
		audioSource = GetComponent<AudioSource>();

		walking = true;

		// Walking shape: centre 0.16 up, radius 0.11, height 0.35, on the default axis. Every
		// switch back to walking elsewhere repeats these numbers, plus capsule direction 1.
		GetComponent<Rigidbody>().useGravity = true;
		if (characterController) {
			characterController.center = new Vector3(0, 0.13f, 0);
		}
		capsuleCollider.center = new Vector3(0, 0.16f, 0);
		capsuleCollider.radius = 0.11f;
		capsuleCollider.height = 0.35f;

		// copy floorChecks array
		floorCheckers = new Transform[floorChecks.childCount];
		for(int i = 0; i < floorCheckers.Length; i++){
			floorCheckers[i] = floorChecks.GetChild(i);
		}

		// Calls GameTimer every 0.01 s, starting 1 s after Awake, so the countdown step in
		// DecreaseTime is applied per call.
		InvokeRepeating("GameTimer", 1f, 0.01f);
		
	}

	/// <summary>
	/// Counts the level timer down only while play is running, unpaused, and the player is alive.
	/// </summary>
	void GameTimer() {
		if (GameGUI.gamePlaying && !GameGUI.gamePaused && isAlive) {
			// decrease timer
			if (gameHud) {
				gameHud.DecreaseTime();
			}
		}
	}

	/// <summary>
	/// Sets the initial light state and pose. An airborne start or the intro scene puts the player
	/// in flying mode facing 170 degrees of yaw. Levels with ghosts also get a background spawned
	/// at the player.
	/// </summary>
	void Start() {
        // Exits before any setup, so nightSet, pose and lights then keep their Awake values;
        // Update still syncs the lights on its first frame.
        if (GameGUI.gameGui == null) {
            // for Android threading sometimes a Start() gets called when the Scene isn't ready
            return;
        }
        // start out in air if not grouned at the start
        if (GameGUI.isNight)
        {
            LightOn();
            nightSet = true;

        }
        else
        {
            LightOff();
            nightSet = false;
        }
        
		// Flying shape: centre at the origin, radius 0.17, height 0.41, lying along z (direction
		// 2), with gravity off. FixedUpdate's flight switches reuse these numbers.
		if (!IsGrounded() && !GameGUI.gameGui.introScene) {
			walking = false;

			GetComponent<Rigidbody>().useGravity = false;
			landed = true;
			if (characterController) {
				characterController.center = new Vector3(0, 0f, 0);
			}
			capsuleCollider.center = new Vector3(0, 0f, 0);
			capsuleCollider.radius = 0.17f;
			capsuleCollider.height = 0.41f;
			capsuleCollider.direction = 2;
			transform.rotation= Quaternion.Euler(new Vector3(0,170,0));

			if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_001")) {
				playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_001");
			}
		}

		if (GameGUI.gameGui && GameGUI.gameGui.introScene) {
			walking = false;
			
			GetComponent<Rigidbody>().useGravity = false;
			landed = true;
			if (characterController) {
				characterController.center = new Vector3(0, 0f, 0);
			}
			capsuleCollider.center = new Vector3(0, 0f, 0);
			capsuleCollider.radius = 0.17f;
			capsuleCollider.height = 0.41f;
			capsuleCollider.direction = 2;
			transform.rotation= Quaternion.Euler(new Vector3(0,170,0));
			
			if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Down_001")) {
				playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Down_001");
			}
		}

		if (GameGUI.gameGui && GameGUI.hasGhosts) {
			if (spookyBackgroundPrefab) {
				Instantiate(spookyBackgroundPrefab, transform.position, Quaternion.Euler(0,0,0));
			}
		}
	}

	/// <summary>
	/// Runs once per frame in a fixed order: mirror walking, sync night lights, skip everything in
	/// the intro, handle pending explosions, hold the win pose, stop when play is over, then items,
	/// targeting, drowning, death flags and finally input.
	/// </summary>
	void Update() {
		GameGUI.walking = walking;
		// nightSet remembers the state already applied, so LightOn or LightOff runs only when
		// GameGUI.isNight changes.
		if (GameGUI.isNight && !nightSet) {
			LightOn();
			nightSet = true;
		} else if (!GameGUI.isNight && nightSet) {
			LightOff();
			nightSet = false;
		}
		if (GameGUI.gameGui && GameGUI.gameGui.introScene) {
			return;
		}
		// Handled here before the gamePlaying check, so a laser explosion requested by other code
		// still plays after play has stopped.
		if (GameGUI.playerExplode) {
			GameGUI.playerExplode = false;
			Freeze();
			MoleLaserExplode();
		}
		// Keeps reapplying the rotation GameWon stored in finalQuaternion while the game is over
		// and the player lives.
		if (!GameGUI.gamePlaying && isAlive) {
			gameObject.transform.rotation = finalQuaternion;
		}
		if (!GameGUI.gamePlaying || GameGUI.gamePaused || !isAlive) {
			if (target) {
				target.SetActive(false);
			}
			return;
		}
		if (GameGUI.dropItem) {
			DropItem();
			toolManager.clearGrabbing();
		}
		// The target marker shows only while at least one targeting request is counted.
		if (GameGUI.targetingCount < 1) {
			if (target) {
				target.SetActive(false);
			}
		} else if (target) {
			target.SetActive(true);
		}

		// drowning
		if (GameGUI.hasWater) {
			if (transform.position.y < GameGUI.gameGui.getWaterPositionY()) {
				GameGUI.drowningTime += Time.deltaTime;
				if (GameGUI.drowningTime > 7f) {
					IncDrownedCount();
					playSfx(waterDeathSound);
					Die();
					Freeze();
					// Restart is scheduled only if the death animation was not already playing.
					// Die has cleared gamePlaying, so later frames return early before reaching
					// here again.
					if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Death_002")) {
						playerAnimation.GetComponent<Animation>()["Anim_Death_002"].speed = 1.5f;
						playerAnimation.GetComponent<Animation>().CrossFade("Anim_Death_002");
						playerAnimation.GetComponent<Animation>().wrapMode = WrapMode.Once;
						Invoke("Restart", 2f);
					}
					cameraFollow.target = gameObject.transform;
					cameraFollow.targetOffset.x = 0;
					cameraFollow.targetOffset.y = 1.5f;
					cameraFollow.targetOffset.z = -3;
					cameraFollow.followSpeed = 1.6f;
					return;
				}
			} else {
				// Leaving the water ends swimming, which undoes its speed multiplier, and restarts
				// the drowning clock from zero.
				if (swimming) {
					StopSwimming();
				}
				GameGUI.drowningTime = 0f;
			}
		}

		// Die clears GameGUI.playerDied, so this branch runs once per death. A blood explosion
		// restarts after 1.5 s, a punch hands off to DieFromPunch after 0.6 s, which restarts 2.7
		// s later, and every other death restarts after 0.5 s.
		if (GameGUI.playerDied) {
			Die();
			if (GameGUI.bloodExplode) {
				cameraFollow.target = gameObject.transform;
				cameraFollow.targetOffset.x = 0;
				cameraFollow.targetOffset.y = 1.5f;
				cameraFollow.targetOffset.z = -3;
				cameraFollow.followSpeed = 2.5f;
				Freeze();
				MoleExplode();
				Invoke("Restart", 1.5f);
				return;
			}
			if (GameGUI.playerExplode) {
				GameGUI.playerExplode = false;
				Freeze();
				MoleLaserExplode();
			}
			if (GameGUI.playerFreeze) {
				Freeze();
			}
			if (GameGUI.playerPunched) {
				Invoke("DieFromPunch", 0.6f);
				return;
			}
			Invoke("Restart", 0.5f);
			return;
		}

		curAccel = grounded ? accel : airAccel;
		curDecel = grounded ? decel : airDecel;
		curRotateSpeed = grounded ? rotateSpeed : airRotateSpeed;

		// Raw axes give -1, 0 or 1 on digital input with no smoothing. Horizontal maps to world X
		// and Vertical to world Y, so moveDirection is a point one unit away in the play plane.
		float h = Input.GetAxisRaw("Horizontal");
		float v = Input.GetAxisRaw("Vertical");
		direction = Vector3.right * h + Vector3.up * v;
		moveDirection = transform.position + direction;
		// The same direction scaled by 2.5, used only for the crosshair; h = 1 gives a point 2.5
		// units to the right.
		direction2 = Vector3.right * h * 2.5f + Vector3.up * v * 2.5f;
		moveDirection2 = transform.position + direction2;

		// Digging runs unless the player is grabbing and actually carrying something. It receives
		// the unfiltered v, so pressing down still digs below a grounded player.
		if (!grabbing || !carrySphereStickyStickStuck.IsCarryingItems()) {
			if (dynamicDirtSculpting.hasSomeDirt()) {
				StartCoroutine(CheckDirt(h, v));
			}
		}

		// On the ground, down input is dropped from movement only: the player cannot push into the
		// floor, but the dig from CheckDirt above still happens.
		if (v < 0 && grounded) {
			v = 0;
			direction.y = 0;
			moveDirection = transform.position + direction;
		}
		if (h != 0 || v != 0) {
			playerIsSilent = false;
			if (GameGUI.bShowInstructions && hideInstructions) {
				GameGUI.bShowInstructions = false;
				hideInstructions = false;
			}
		}
		// Only the frame input is released: for example lastH = 1 then h = 0 makes the player
		// silent and zeroes the rigidbody velocity at once.
		if (h == 0 && v == 0) {
			if (lastH != 0 || lastV != 0) {
				playerIsSilent = true;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				if (GameGUI.bShowInstructions) {
					hideInstructions = true;
				}
			}
		}
		lastH = h;
		lastV = v;
		// Uses v after the grounded clamp, so it is true only for down input while airborne.
		Button.playerDown = v < -0.1f;
	}

	/// <summary>
	/// Keeps a persistent drowning count in PlayerPrefs. From the 10th drowning onward, every
	/// drowning awards achievement 9 again, and on the Steam build it also asks Steam to store
	/// stats.
	/// </summary>
	public void IncDrownedCount() {
		int drowned = PlayerPrefs.GetInt("Drowned", 0);
		drowned++;
		PlayerPrefs.SetInt("Drowned", drowned);
		PlayerPrefs.Save();
		if (drowned > 9) {
			GameGUI.gameGui.awardAchievement(9);
			if (GamePlay.otherversion == OtherVersion.Steam && SteamManager.Initialized) {
				if (Steamworks.SteamUserStats.StoreStats()) {
					Debug.Log("Steam: Stats Stored.");
				} else {
					Debug.Log("Steam: Unable to store stats.");
				}
			}
		}
	}

	public bool isSwimming() {
		return swimming;
	}

	private bool swimming = false;
	/// <summary>
	/// Scales acceleration and top speed by 1.6 (maxSpeed 9 becomes 14.4). StopSwimming divides
	/// back, so the calls must alternate; two starts in a row would compound to 2.56 times.
	/// </summary>
	public void StartSwimming() {
		swimming = true;
		accel *= 1.6f;
		airAccel *= 1.6f;
		maxSpeed *= 1.6f;
		if (rightFin) {
			rightFin.SetActive(true);
		}
		if (leftFin) {
			leftFin.SetActive(true);
		}
	}

	/// <summary>
	/// Exact inverse of StartSwimming. Update calls it only when swimming is true, which keeps the
	/// multiplier balanced on that path.
	/// </summary>
	public void StopSwimming() {
		swimming = false;
		accel /= 1.6f;
		airAccel /= 1.6f;
		maxSpeed /= 1.6f;
		if (rightFin) {
			rightFin.SetActive(false);
		}
		if (leftFin) {
			leftFin.SetActive(false);
		}
	}


	/// <summary>
	/// Spawns the burst at z = 20.3 in front of the level. It disables every collider on active
	/// objects tagged Player2 and on the player itself, then hides the model so only the effect
	/// remains.
	/// </summary>
	void MoleExplode() {
		if (moleExplodeEffectPrefab) {
			Instantiate(moleExplodeEffectPrefab, new Vector3(transform.position.x, transform.position.y, 20.3f), Quaternion.Euler(0,0,0));
		}
		GameObject[] playerParts = GameObject.FindGameObjectsWithTag("Player2");
		foreach (GameObject playerPart in playerParts) {
			if (playerPart.activeSelf && playerPart.activeInHierarchy) {
				Collider [] colliders = playerPart.GetComponents<Collider> ();
				foreach (Collider collider in colliders) {
					collider.enabled = false;
				}
			}
		}
		transform.GetComponent<Collider>().enabled = false;
		playerAnimation.SetActive(false);
		
	}

	/// <summary>
	/// Same teardown as MoleExplode, but the laser effect sits 0.3 lower and at z = 20.7.
	/// </summary>
	void MoleLaserExplode() {
		if (laserExplodeEffectPrefab) {
			Instantiate(laserExplodeEffectPrefab, new Vector3(transform.position.x, transform.position.y - 0.3f, 20.7f), Quaternion.Euler(0,0,0));
		}
		GameObject[] playerParts = GameObject.FindGameObjectsWithTag("Player2");
		foreach (GameObject playerPart in playerParts) {
			if (playerPart.activeSelf && playerPart.activeInHierarchy) {
				Collider [] colliders = playerPart.GetComponents<Collider> ();
				foreach (Collider collider in colliders) {
					collider.enabled = false;
				}
			}
		}
		transform.GetComponent<Collider>().enabled = false;
		playerAnimation.SetActive(false);
	}

	/// <summary>
	/// Does all its work before its single yield, so the digging happens inside StartCoroutine and
	/// the coroutine just ends a frame later. It probes up to two spots: one horizontal (±0.4 x and
	/// 0.3 up, or the centre) and one vertical (±0.2 y). Each probe that finds dirt sculpts and
	/// refreshes lastSculptTime.
	/// </summary>
	IEnumerator CheckDirt(float h, float v) {

		if (h < -0.1f) {
			// The probe runs at z = 20.2 and the sculpt at z = 20.5. Input of h = -1 at (3, 2)
			// probes (2.6, 2.3) and carves there.
			if (hasDirt(new Vector3(transform.position.x - 0.4f, transform.position.y + 0.3f, 20.2f))){
				lastSculptTime = GetCurrentSculptTime();
				TrySculpt(new Vector3(transform.position.x - 0.4f, transform.position.y + 0.3f, 20.5f));
			}
		} else if (h > 0.1f) {
			if (hasDirt(new Vector3(transform.position.x + 0.4f, transform.position.y + 0.3f, 20.2f))){
				lastSculptTime = GetCurrentSculptTime();
				TrySculpt(new Vector3(transform.position.x + 0.4f, transform.position.y + 0.3f, 20.5f));
			}
		} else {
			if (hasDirt(new Vector3(transform.position.x, transform.position.y, 20.2f))){
				lastSculptTime = GetCurrentSculptTime();
				TrySculpt(new Vector3(transform.position.x, transform.position.y, 20.5f));
			}
		}
		if (v < -0.1f) {
			if (hasDirt(new Vector3(transform.position.x, transform.position.y - 0.2f, 20.2f))){
				lastSculptTime = GetCurrentSculptTime();
				TrySculpt(new Vector3(transform.position.x, transform.position.y - 0.2f, 20.5f));
			}
		} else if (v > 0.1f) {
			if (hasDirt(new Vector3(transform.position.x, transform.position.y + 0.2f, 20.2f))){
				lastSculptTime = GetCurrentSculptTime();
				TrySculpt(new Vector3(transform.position.x, transform.position.y + 0.2f, 20.5f));
			}
		}
		yield return null;
	}

	/// <summary>
	/// Returns true when any collider within 0.5 units has a tag that starts with "Sculptable",
	/// since IndexOf == 0 matches prefixes such as "Sculptable2".
	/// </summary>
	public bool hasDirt(Vector3 pos) {
		Collider[] hitColliders = Physics.OverlapSphere(pos, 0.5f);
		foreach (Collider collider in hitColliders) {
			if (collider.gameObject.tag.IndexOf("Sculptable") == 0) {
								return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the rubble effect 0.6 left of and 0.4 above the object, removes the object
	/// immediately, and starts the looping dig sound if the audio source is idle.
	/// </summary>
	void DestroyDirt(GameObject sculptableObj) {
		if (rubble) {
			rubble.transform.position = new Vector3(sculptableObj.transform.position.x - 0.6f, sculptableObj.transform.position.y + 0.4f, 20.2f);
			rubble.SetActive(true);
		}
		DestroyImmediate(sculptableObj);
		if (digSound && audioSource && !audioSource.isPlaying) {
			audioSource.clip = digSound;
			audioSource.loop = true;
			audioSource.Play();
			playingDig = true;
		}
	}

	/// <summary>
	/// Carves a sphere of radius 1.4 at power 40 into the dirt layer only. ExplodeSculpt uses a
	/// stronger brush on both layers.
	/// </summary>
	void TrySculpt(Vector3 pt) {
		SculptParameters sp;
		sp.point = pt;
		sp.radius = 1.4f;
		sp.power = 40f;
		sp.shape = SculptBrushShapes.Sphere;
		sp.smoothness = 1f;
		sp.texturePaint = Color.clear;
		sp.mode = SculptMode.Sculpt;
		sp.timeStamp = Time.time;
		
		dynamicDirtSculpting.Sculpt(sp);
		// The dig loop starts only when the source is silent, so a one-shot effect still playing
		// delays it until a later dig.
		if (digSound && audioSource && !audioSource.isPlaying) {
			audioSource.clip = digSound;
			audioSource.loop = true;
			audioSource.Play();
			playingDig = true;
		}
		if (rubble) {
			rubble.transform.position = new Vector3(pt.x, pt.y - 0.5f, 20.3f);
			rubble.SetActive(true);
		}
	}

    /// <summary>
    /// Wall-clock seconds since 1970 as a double. It is compared against lastSculptTime for the 0.7
    /// s window, so it is unaffected by Time.timeScale.
    /// </summary>
    public double GetCurrentSculptTime()
    {
        return (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }

	void CancelUpdateColliders() {
		GameGUI.updateColliders = false;
	}

	/// <summary>
	/// Each physics step: move the target marker, re-test ground, decide whether a dig is recent,
	/// move and rotate through CharacterMotor, then choose animation and collider shape from the
	/// state flags.
	/// </summary>
	void FixedUpdate() {
		bool sculpting = false;
		if (!GameGUI.gamePlaying || GameGUI.gamePaused || !isAlive) {
			return;
		}
        if (GameGUI.gameGui && GameGUI.gameGui.introScene) {
            return;
        }

		if (target != null) {
			Vector3 position = transform.position;
			// Reads the GameGUI copy of walking made in Update; a walking player's marker sits 0.3
			// higher, at z = 19.9.
			if (GameGUI.walking) {
				position.y += 0.3f;
			}
			target.transform.position = new Vector3(position.x, position.y, 19.9f);
		}
        
        grounded = IsGrounded();

		// Example: a dig at 100.0 s keeps sculpting true at 100.5 s. At 100.8 s the dig loop
		// pauses and the rubble hides.
		if (lastSculptTime > 0 && (GetCurrentSculptTime() - lastSculptTime) < 0.7f) {
			sculpting = true;
		} else {
			if (digSound && audioSource && playingDig) {
				playingDig = false;
				audioSource.clip = digSound;
				audioSource.Pause();
			}
			if (rubble) {
				rubble.SetActive(false);
			}
		}
		// moveDirection comes from the latest Update, so movement always follows the most recent
		// input, including the grounded down-clamp.
		characterMotor.MoveTo(moveDirection, curAccel, 0.7f, false);

		// rotate this player to face movement direction
		if (rotateSpeed != 0 && direction.magnitude != 0) {
			// rotate the player to face the direction we're moving in
			characterMotor.RotateToDirection(moveDirection, curRotateSpeed * 5f, true);
		}
	
		// manage speed, maxSpeed now takes into consideration any speed we gained from an attached moving platform
		characterMotor.ManageSpeed(curDecel, maxSpeed + movingObjSpeed.magnitude, false);
		
		// The crosshair keeps its last position once input stops.
		if (!playerIsSilent) {
			if (Mathf.Abs(direction.magnitude) > 0.1f) {
				showCrossHair = Camera.main.WorldToScreenPoint (moveDirection2);
			}
		}
		if (playerAnimation) {
            // During a dynamite throw the blow-up animation must not be overridden. Movement above
            // still runs, but animation and mode changes wait until ClearExplode.
            if (explodingStuff)
            {
                return;
            }
			if (swimming) {
				// Vertical swimming is chosen only when |lastV| beats |lastH|. Downward swimming
				// pitches the body 180 degrees, and the rotation is set only when the clip starts.
				if ((lastV > 0.1f || lastV < -0.1f) && Mathf.Abs(lastV) > Mathf.Abs(lastH)) {
					if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Swim_002")) {
						playerAnimation.GetComponent<Animation>().CrossFade("Anim_Swim_002");
						if (lastV > 0.1f) {
							transform.rotation= Quaternion.Euler(new Vector3(0,180,0));
						} else {
							transform.rotation= Quaternion.Euler(new Vector3(180,180,0));
						}
					}
				} else if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Swim_001")) {
					playerAnimation.GetComponent<Animation>().CrossFade("Anim_Swim_001");
					transform.rotation= Quaternion.Euler(new Vector3(0,180,0));
				} 
			} else if (grabbing) {
				if (carrySphereStickyStickStuck.IsCarryingItems()) {
					if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_Grabbing_001") &&
					    !playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_Carry_001")) {
						// sfx
						playSfx(startCarrySfx);
						playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_Carry_001");
					}
				} else {
					if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_Grabbing_001")) {
						DropItem();
						toolManager.clearGrabbing();
					}
				}
			} else if (walking) {
				// A walking player that is not yet grounded skips to the up-input check below;
				// touching ground once marks it landed.
				if (grounded && !landed) {
					landed = true;
				}
				// Ground-mode transitions: up input or leaving the ground switches to the flat
				// flying capsule with gravity off; otherwise idle or walk clips play, with dig
				// variants while sculpting.
				if (landed) {
					if (lastV > 0.1f) {
						walking = false;
						GetComponent<Rigidbody>().useGravity = false;
						if (characterController) {
							characterController.center = new Vector3(0, 0f, 0);
						}
						capsuleCollider.center = new Vector3(0, 0f, 0);
						capsuleCollider.radius = 0.17f;
						capsuleCollider.height = 0.41f;
						capsuleCollider.direction = 2;
						if (sculpting) {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly-Dig_Up_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly-Dig_Up_001");
							}
						} else {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Up_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Up_001");
								transform.rotation= Quaternion.Euler(new Vector3(0,0,0));
							}
						}
					} else if (!grounded) {
						walking = false;
						GetComponent<Rigidbody>().useGravity = false;
						if (characterController) {
							characterController.center = new Vector3(0, 0f, 0);
						}
						capsuleCollider.center = new Vector3(0, 0f, 0);
						capsuleCollider.radius = 0.17f;
						capsuleCollider.height = 0.41f;
						capsuleCollider.direction = 2;
						transform.rotation= Quaternion.Euler(new Vector3(0,90,0));
						if (sculpting) {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly-Dig_Hoizontal_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly-Dig_Hoizontal_001");
							}
						} else {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_001");
							}
						}
					} else if (lastH == 0 && lastV == 0) {
						if (sculpting) {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Walk-Dig_Horizontal_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Walk-Dig_Horizontal_001");
							}
						} else {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Idle_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Idle_001");
							}
						}
					} else {
						if (sculpting) {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Walk-Dig_Horizontal_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Walk-Dig_Horizontal_001");
							}
						} else {
							if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Walk_001")) {
								playerAnimation.GetComponent<Animation>().CrossFade("Anim_Walk_001");
							}
						}
					}
				}  else if (lastV > 0.1f) {
					walking = false;
					GetComponent<Rigidbody>().useGravity = false;
					if (characterController) {
						characterController.center = new Vector3(0, 0f, 0);
					}
					capsuleCollider.center = new Vector3(0, 0f, 0);
					capsuleCollider.radius = 0.17f;
					capsuleCollider.height = 0.41f;
					capsuleCollider.direction = 2;
					if (sculpting) {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly-Dig_Up_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly-Dig_Up_001");
						}
					} else {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Up_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Up_001");
							transform.rotation= Quaternion.Euler(new Vector3(0,0,0));
						}
					}
				}
			}

			else {
				if (grounded) {
					Vector3 velocity = GetComponent<Rigidbody>().velocity;
					if (velocity.y > -0.01f) {
						if ((GetComponent<Rigidbody>().velocity.y < 0.01f && lastV == 0 && lastH == 0)){
							landed = false;
							walking = true;
							GetComponent<Rigidbody>().useGravity = true;
							if (characterController) {
								characterController.center = new Vector3(0, 0.13f, 0);
							}
							capsuleCollider.center = new Vector3(0, 0.16f, 0);
							capsuleCollider.radius = 0.11f;
							capsuleCollider.height = 0.35f;
							capsuleCollider.direction = 1;
							transform.rotation= Quaternion.Euler(new Vector3(0,90,0));
							if (sculpting) {
								if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Walk-Dig_Horizontal_001")) {
									playerAnimation.GetComponent<Animation>().CrossFade("Anim_Walk-Dig_Horizontal_001");
								}
							} else {
								if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Walk_001")) {
									playerAnimation.GetComponent<Animation>().CrossFade("Anim_Walk_001");
								}
							}
							return;
						}
					}
				}
				// Otherwise the flight clip follows vertical input: up, down, or horizontal when
				// neither passes ±0.1.
				if (lastV > 0.1f) {
					if (sculpting) {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly-Dig_Up_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly-Dig_Up_001");
						}
					} else {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Up_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Up_001");
							transform.rotation= Quaternion.Euler(new Vector3(0,0,0));
						}
					}
				} else if (lastV < -0.1f) {
					if (sculpting) {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly-Dig_Down_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly-Dig_Down_001");
						}
					} else {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Down_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Down_001");
							transform.rotation= Quaternion.Euler(new Vector3(0,0,0));
						}
					}
				} else {
					if (sculpting) {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly-Dig_Hoizontal_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly-Dig_Hoizontal_001");
						}
					} else {
						if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_001")) {
							playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_001");
							transform.rotation= Quaternion.Euler(new Vector3(0,180,0));
						}
					}
				}
			}



		}
	}

	/// <summary>
	/// Casts down from each floor checker for half the collider height plus 0.38. The first ray
	/// that hits anything decides: a Rock tag gives true, any other tag gives false, and later
	/// checkers are not tried. No hits give false.
	/// </summary>
	public bool IsGrounded(){
		float objHeight = GetComponent<Collider>().bounds.extents.y;
		// array of floorcheck raycasts
		foreach (Transform check in floorCheckers)
		{
			RaycastHit hit;
			if (Physics.Raycast(check.position, Vector3.down, out hit, (objHeight + 0.38f))) {
				if (hit.transform.tag != "Rock") {
					return false;
				} else {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Marks the player dead and stops play: hides Gauge objects, clears the playerDied request,
	/// and silences digging. Freezing, effects and Restart are left to each caller.
	/// </summary>
	void Die() {
		GameObject[] gaugeObjs = GameObject.FindGameObjectsWithTag ("Gauge");
		foreach (GameObject gaugeObj in gaugeObjs) {
			gaugeObj.SetActive(false);
		}
		GameGUI.bShowInstructions = false;
		GameGUI.playerDied = false;
		GameGUI.gamePlaying = false;
		isAlive = false;
		if (rubble) {
			rubble.SetActive(false);
		}
		if (digSound && audioSource && playingDig) {
			playingDig = false;
			audioSource.clip = digSound;
			audioSource.Pause();
		}
	}

	/// <summary>
	/// Lava particles kill only a living player during play, with the explosion teardown and a
	/// restart after 0.5 s.
	/// </summary>
	void OnParticleCollision(GameObject other) {
		if (isAlive && GameGUI.gamePlaying) {
			switch (other.tag) {
				case "Lava":
					Die();
					playSfx(boulderHitSound);
					Freeze();
					MoleExplode();
					Invoke("Restart", 0.5f);
					break;
				default:
					break;
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		
	}
	
	void OnCollisionStay(Collision collision) {
	}
	
	/// <summary>
	/// Fires each physics step while overlapping a trigger, so the alive-and-playing guard keeps a
	/// death from being handled twice.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if (isAlive && GameGUI.gamePlaying) {
			switch (other.tag) {
				case "circleDetector":
					// A noise detector kills only while the player is moving, so playerIsSilent is
					// false, and the detector reports it is detecting.
					NoiseDetector detector = other.gameObject.GetComponentInChildren<NoiseDetector>();
					if (detector && !playerIsSilent && detector.isDetecting()) {
						detector.MikoWasDetected();
						Die();
						playSfx(sirenSound);
						Freeze();
						Invoke("Restart", 0.5f);
					}
					break;
				case "staticLaser":
					Die();
					playSfx(laserDeathSound);
					Freeze();
					MoleLaserExplode();
					Invoke("Restart", 0.5f);
					break;
				// These flags on the parent PressMachine stay set while inside and are cleared in
				// OnTriggerExit.
				case "innerPressWingDetector":
					other.gameObject.transform.parent.GetComponent<PressMachine>().isPlayerBetweenMyWings = true;
					break;
				case "outerPressWingDetector":
					other.gameObject.transform.parent.GetComponent<PressMachine>().isPlayerOutsideMyWings = true;
					break;
				case "key":
					Destroy(other.gameObject);
					GameGUI.totalKeyFound++;
					// Random.Range with ints excludes the upper bound, so any clip in eatKeySfx
					// can play; the array must not be empty.
					playSfx(eatKeySfx[Random.Range(0, eatKeySfx.Length)]);
					break;
				case "Portal":
					Portal portal = other.gameObject.GetComponent<Portal>();
					if (portal) {
						// && binds tighter than ||, so each pair is one rule: direction 0 needs
						// left input, 1 right, 2 down and 3 up. The destination keeps the portal's
						// x and y and fixes z at 20.306.
						if (portal.direction == 0 && lastH < 0 || portal.direction == 1 && lastH > 0 ||
						    portal.direction == 2 && lastV < 0 || portal.direction == 3 && lastV > 0) {
							Vector3 destination = portal.transportPosition;
						    destination.z = 20.306f;
							transform.position = destination;
							playSfx(portalSfx);
						}
					}
					break;
				default:
					break;
			}
		}
    }

	void OnTriggerExit(Collider other) {
		if (isAlive && GameGUI.gamePlaying) {
			switch (other.tag) {
				case "innerPressWingDetector":
					other.gameObject.transform.parent.GetComponent<PressMachine>().isPlayerBetweenMyWings = false;
					break;
				case "outerPressWingDetector":
					other.gameObject.transform.parent.GetComponent<PressMachine>().isPlayerOutsideMyWings = false;
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Invoked 0.6 s after a punch death. Shrinks the capsule to a lying pose, plays the death clip
	/// once, restarts 2.7 s later if the clip was not already playing, and zooms the camera in.
	/// </summary>
	public void DieFromPunch() {
		if (characterController) {
			characterController.center = new Vector3(0, 0.13f, 0);
		}
		capsuleCollider.center = new Vector3(0, 0.1f, 0);
		capsuleCollider.height = 0.25f;
		capsuleCollider.radius = 0.11f;
		capsuleCollider.direction = 2;
		
		if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Death_001")) {
			playerAnimation.GetComponent<Animation>().CrossFade("Anim_Death_001");
			playerAnimation.GetComponent<Animation>().wrapMode = WrapMode.Once;
			Invoke("Restart", 2.7f);
		}
		
		cameraFollow.target = gameObject.transform;
		cameraFollow.targetOffset.x = 0;
		cameraFollow.targetOffset.y = 1.5f;
		cameraFollow.targetOffset.z = -3;
		cameraFollow.followSpeed = 2f;
		if (punchedSfx) {
			playSfx(punchedSfx);
		}
	}

	/// <summary>
	/// Callable from outside; the alive-and-playing guard makes repeat calls harmless. It gives the
	/// same lying pose, clip, camera move and 2.7 s restart as a punch death, but with the boulder
	/// sound.
	/// </summary>
	public void DieFromBoulder() {
		if (isAlive && GameGUI.gamePlaying) {
			Die();
			playSfx(boulderHitSound);
			if (characterController) {
				characterController.center = new Vector3(0, 0.13f, 0);
			}
			capsuleCollider.center = new Vector3(0, 0.1f, 0);
			capsuleCollider.height = 0.25f;
			capsuleCollider.radius = 0.11f;
			capsuleCollider.direction = 2;
			
			if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Death_001")) {
				playerAnimation.GetComponent<Animation>().CrossFade("Anim_Death_001");
				playerAnimation.GetComponent<Animation>().wrapMode = WrapMode.Once;
				Invoke("Restart", 2.7f);
			}
			
			cameraFollow.target = gameObject.transform;
			cameraFollow.targetOffset.x = 0;
			cameraFollow.targetOffset.y = 1.5f;
			cameraFollow.targetOffset.z = -3;
			cameraFollow.followSpeed = 2f;
		}
	}

	/// <summary>
	/// Switches the source to one-shot mode and the given clip, but starts it only when nothing is
	/// playing.
	/// </summary>
	void playSfx(AudioClip sfx) {
		audioSource.loop = false;
		audioSource.clip = sfx;
		if (!audioSource.isPlaying) {
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Stores the current scene name for the reload and lets fadePlane fade out and load it.
	/// </summary>
	public void Restart() {
		GameGUI.loadScene = Application.loadedLevelName;
		StartCoroutine(fadePlane.reloadScene());
	}

	/// <summary>
	/// Turns the head lights on and hides the glowing eyes.
	/// </summary>
	public void LightOn() {
		GameGUI.lightOn = true;
		if (spotLight) {
			spotLight.SetActive(true);
		}
		if (pointLight) {
			pointLight.SetActive(true);
		}
		if (rightEye) {
			rightEye.SetActive(false);
		}
		if (leftEye) {
			leftEye.SetActive(false);
		}
	}

	/// <summary>
	/// Counts every call, including the night syncs from Start and Update. The eyes show only when
	/// it is night with the light off.
	/// </summary>
	public void LightOff() {
		GameGUI.turnedOffLightsTimes++;

		GameGUI.lightOn = false;
		if (spotLight) {
			spotLight.SetActive(false);
		}
		if (pointLight) {
			pointLight.SetActive(false);
		}
		if (GameGUI.isNight) {
			if (rightEye) {
				rightEye.SetActive(true);
			}
			if (leftEye) {
				leftEye.SetActive(true);
			}
		} else {
			if (rightEye) {
				rightEye.SetActive(false);
			}
			if (leftEye) {
				leftEye.SetActive(false);
			}
		}
	}

	/// <summary>
	/// True from ExplodeStuff until ClearExplode; blocks FixedUpdate's animation choice.
	/// </summary>
	bool explodingStuff = false;
	/// <summary>
	/// Set by GameWon and reapplied by Update each frame after play ends.
	/// </summary>
	private Quaternion finalQuaternion;
	private bool nightSet = false;

	/// <summary>
	/// Drops input memory and velocity, and turns off collision and gravity by making the rigidbody
	/// kinematic, so nothing moves the body after death or victory.
	/// </summary>
	void Freeze() {
		lastH = 0;
		lastV = 0;
		gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		gameObject.GetComponent<Rigidbody>().detectCollisions = false;
		gameObject.GetComponent<Collider>().enabled = false;
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
		gameObject.GetComponent<Rigidbody>().useGravity = false;
	}

	public void unlockAchievement() {
	}

	/// <summary>
	/// Runs only while play is live, so it takes effect once. It stops effects and audio, raises
	/// the win flags, freezes the player, and picks a grounded or airborne victory pose.
	/// </summary>
	public void GameWon() {
		if (GameGUI.gamePlaying) {
			unlockAchievement();
			GameObject arrow = GameObject.Find("exitArrowHelper(Clone)");
			if (arrow) {
				Destroy(arrow);
			}
			if (rubble) {
				rubble.SetActive(false);
			}
			if (digSound && audioSource) {
				audioSource.clip = digSound;
				audioSource.Pause();
			}
			if (levelWonSound) {
				playSfx(levelWonSound);
			}
			GameGUI.bShowInstructions = false;
			GameGUI.gamePlaying = false;
			GameGUI.showWin = true;
			GameGUI.showCourseClear = true;
			cameraFollow.target = gameObject.transform;
			Freeze();
			if (IsGrounded()) {
				cameraFollow.targetOffset.x = 0;
				cameraFollow.targetOffset.y = 0.5f;
				cameraFollow.targetOffset.z = -2.8f;
				cameraFollow.followSpeed = 1.5f;
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.01f, gameObject.transform.position.z);
				finalQuaternion = Quaternion.Euler(new Vector3(0, 180, 0));
				gameObject.transform.rotation = finalQuaternion;
                playerAnimation.GetComponent<Animation>()["Anim_Victory_Celebration_002"].speed = 1f;
                if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Victory_Celebration_002")) {
					playerAnimation.GetComponent<Animation>().CrossFade("Anim_Victory_Celebration_002");
				}
			} else {
				cameraFollow.targetOffset.x = 0;
				cameraFollow.targetOffset.y = -0.5f;
				cameraFollow.targetOffset.z = -2.8f;
				cameraFollow.followSpeed = 1.5f;

				// Random.Range(0, 2) yields 0 or 1, giving an even choice between the two airborne
				// poses.
				if (Random.Range(0, 2) == 1) {
					finalQuaternion = Quaternion.Euler(new Vector3(359f, 275f, 16.5f));
					gameObject.transform.rotation = finalQuaternion;
				} else {
					finalQuaternion = Quaternion.Euler(new Vector3(4.46f, 254.85f, 17.3f));
					gameObject.transform.rotation = finalQuaternion;
				}

                // Odd levels start the cycle on celebration 003 with lastEndAnim 1, and even
                // levels on 004 with lastEndAnim 3.
                if (GameGUI.globalLevel % 2 == 1)
                {
                    lastEndAnim = 1;
                    playerAnimation.GetComponent<Animation>()["Anim_Victory_Celebration_003"].speed = 0.6f;
                    if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Victory_Celebration_003"))
                    {
                        playerAnimation.GetComponent<Animation>().CrossFade("Anim_Victory_Celebration_003");
                    }
                    Invoke("RotateEndAnimation", 2.8f);
                }
                else
                {
                    lastEndAnim = 3;
                    playerAnimation.GetComponent<Animation>()["Anim_Victory_Celebration_004"].speed = 0.6f;
                    if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Victory_Celebration_004"))
                    {
                        playerAnimation.GetComponent<Animation>().CrossFade("Anim_Victory_Celebration_004");
                    }
                    Invoke("RotateEndAnimation", 2.8f);
                }
            }
		}
	}

    
    /// <summary>
    /// Advances lastEndAnim through 0 to 3 and reschedules itself on every path. Starting at 1 the
    /// order is fly, 004, fly, 003, and so on, with 2.8 s after a celebration and a random 3 to 5 s
    /// after each fly clip.
    /// </summary>
    public void RotateEndAnimation()
    {
        lastEndAnim++;
        if (lastEndAnim == 4)
        {
            lastEndAnim = 0;
        }
        if (lastEndAnim == 1)
        {
            playerAnimation.GetComponent<Animation>()["Anim_Victory_Celebration_003"].speed = 0.6f;
            if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Victory_Celebration_003"))
            {
                playerAnimation.GetComponent<Animation>().CrossFade("Anim_Victory_Celebration_003");
            }
            Invoke("RotateEndAnimation", 2.8f);
        } else if (lastEndAnim == 3)
        {
            playerAnimation.GetComponent<Animation>()["Anim_Victory_Celebration_004"].speed = 0.6f;
            if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Victory_Celebration_004"))
            {
                playerAnimation.GetComponent<Animation>().CrossFade("Anim_Victory_Celebration_004");
            }
            Invoke("RotateEndAnimation", 2.8f);
        }
        else
        {
            if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_001"))
            {
                playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_001");
            }
            Invoke("RotateEndAnimation", Random.Range(3.0f, 5.0f));
        }
    }
    

	/// <summary>
	/// Ends a carry: clears the request flag and grabbing, releases stuck items, disables and hides
	/// the carry sphere, and faces the camera side at 180 degrees.
	/// </summary>
	public void DropItem() {
		GameGUI.dropItem = false;
		grabbing = false;
		carrySphereStickyStickStuck.CleanUp();
		carrySphereStickyStickStuck.enabled = false;
		carrySphere.SetActive(false);
		gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
	}

	/// <summary>
	/// The joint is cleared before the sphere is activated and then reattached to the sphere's
	/// rigidbody. A downward impulse of 5 pushes the player toward whatever is below, and
	/// SwitchLever probes 0.5 under the player.
	/// </summary>
	public void GrabItem() {
		grabbing = true;
		gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		fixedJoint.connectedBody = null;
		carrySphere.SetActive(true);
		fixedJoint.connectedBody = carrySphere.GetComponent<Rigidbody>();
		if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Fly_Horizontal_Grabbing_001")) {
			playerAnimation.GetComponent<Animation>().CrossFade("Anim_Fly_Horizontal_Grabbing_001");
		}
		GetComponent<Rigidbody>().AddForce(0, -5, 0, ForceMode.Impulse);
		SwitchLever (new Vector3(transform.position.x, transform.position.y - 0.5f, 20.2f));
	}

	/// <summary>
	/// Checks colliders within 0.4 units. A tag starting with "ReflectionsPanel" rotates its panel.
	/// A tag starting with "Lever" triggers every supported switch component found on the object.
	/// </summary>
	public void SwitchLever(Vector3 pos) {
		Collider[] hitColliders = Physics.OverlapSphere(pos, 0.4f);
		foreach (Collider collider in hitColliders) {
			if (collider.gameObject.tag.IndexOf("ReflectionsPanel") == 0) {
				RotationParentPanel panel = collider.gameObject.GetComponent<RotationParentPanel>();
				if (panel) {
					panel.rotatePanel();
				}
			}
			if (collider.gameObject.tag.IndexOf("Lever") == 0) {
				LightSwitch lightSwitch = collider.gameObject.GetComponent<LightSwitch>();
				if (lightSwitch) {
					lightSwitch.TurnLightOn();
				}
				MemoryGame memoryGame = collider.gameObject.GetComponent<MemoryGame>();
				if (memoryGame) {
					memoryGame.SwitchOn();
				}
				TriggerWallLever1 wallLever1 = collider.gameObject.GetComponent<TriggerWallLever1>();
				if (wallLever1) {
					wallLever1.Switch();
				}
				TriggerWallLever2 wallLever2 = collider.gameObject.GetComponent<TriggerWallLever2>();
				if (wallLever2) {
					wallLever2.Switch();
				}
			}
		}
	}


	private Vector3 explodeVct;

	/// <summary>
	/// Sets the screen point's depth to 3 for ScreenToWorldPoint, then forces z to 19.4. One
	/// dynamite is spent here, before the 1.2 s delay, and CancelExplode does not change the count.
	/// </summary>
	public void ExplodeStuff(Vector3 touchPosition) {
		touchPosition.z = 3;
		explodeVct = Camera.main.ScreenToWorldPoint(touchPosition);
		explodeVct.z = 19.4f;
		explodingStuff = true;
		GameGUI.dynamite--;
		if (dynamite) {
			dynamite.transform.position = explodeVct;
		}
		if (grounded) {
			if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Attack_Blowup_001")) {
				playerAnimation.GetComponent<Animation>().CrossFade("Anim_Attack_Blowup_001");
				playerAnimation.GetComponent<Animation>()["Anim_Death_002"].speed = 1.5f;
			}
			Invoke("Explode", 1.2f);
		} else {
			if (!playerAnimation.GetComponent<Animation>().IsPlaying("Anim_Attack_Blowup_Fly_001")) {
				playerAnimation.GetComponent<Animation>().CrossFade("Anim_Attack_Blowup_Fly_001");
			}
			Invoke("Explode", 1.2f);
		}
	}

	/// <summary>
	/// Stops a pending Explode, parks the dynamite model off-screen at (-100, -100, -100), and
	/// releases the animation lock.
	/// </summary>
	public void CancelExplode() {
		CancelInvoke("Explode");
		if (dynamite) {
			dynamite.transform.position = new Vector3(-100, -100, -100);
		}
		ClearExplode();
	}

	/// <summary>
	/// Plays the effect at two depths (19.4 and 20.3), removes boulders at 20.2, and carves both
	/// terrain layers at 19.8 and 21.0. The animation lock is released 1 s later.
	/// </summary>
	public void Explode() {
		if (dynamite) {
			dynamite.transform.position = new Vector3(-100, -100, -100);
		}
		Instantiate(dynamiteExplodeEffectPrefab, explodeVct, Quaternion.Euler(0,0,0));
		explodeVct.z = 20.3f;
		Instantiate(dynamiteExplodeEffectPrefab, explodeVct, Quaternion.Euler(0,0,0));
		Invoke("ClearExplode", 1f);
		ExplodeBoulder(new Vector3(explodeVct.x, explodeVct.y, 20.2f));
		ExplodeSculpt(new Vector3(explodeVct.x, explodeVct.y, 19.8f));
		ExplodeSculpt(new Vector3(explodeVct.x, explodeVct.y, 21.0f));
	}

	/// <summary>
	/// Destroys every object within 0.3 units whose tag starts with "Boulder".
	/// </summary>
	public void ExplodeBoulder(Vector3 pos) {
		Collider[] hitColliders = Physics.OverlapSphere(pos, 0.3f);
		foreach (Collider collider in hitColliders) {
			if (collider.gameObject.tag.IndexOf("Boulder") == 0) {
				Destroy(collider.gameObject);
			}
		}
	}
	
	/// <summary>
	/// A wider, stronger brush than TrySculpt (radius 1.5 and power 90 against 1.4 and 40) applied
	/// to both dirt and rock.
	/// </summary>
	void ExplodeSculpt(Vector3 pt) {
		SculptParameters sp;
		sp.point = pt;
		sp.radius = 1.5f;
		sp.power = 90f;
		sp.shape = SculptBrushShapes.Sphere;
		sp.smoothness = 1f;
		sp.texturePaint = Color.clear;
		sp.mode = SculptMode.Sculpt;
		sp.timeStamp = Time.time;
		
		dynamicDirtSculpting.Sculpt(sp);
		dynamicRockSculpting.Sculpt(sp);
	}

	/// <summary>
	/// Notifies the tool manager and lets FixedUpdate resume animation selection.
	/// </summary>
	public void ClearExplode() {
		toolManager.clearExplode();
		explodingStuff = false;
	}
}
