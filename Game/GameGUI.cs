/*
 * Builds and runs one level of a grid-based cave puzzle. Awake resets the many static flags and
 * counters, then loads a text level from Resources and passes it line by line to
 * processPuzzleLine. Each line either sets a level option, spawns and configures a prefab, or adds
 * a character row that places objects on one-unit cells. The parsed rows stay in gridStrings and
 * back the public rock and dirt lookups, which only give real answers once loading has set
 * maxRows. Start resets the play flags again and saves the last level played. SwitchLight with
 * SwitchLightGradient fades between day and night lighting, WaterRising lifts the water on a
 * repeating schedule, and small helpers cover joysticks, Unix-time stamps and achievement unlocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using UnityEngine;
/// <summary>
/// Every prefab field is tested before it is instantiated, so a prefab left unassigned makes its
/// level-file key or grid character spawn nothing instead of throwing. The scene references miko,
/// sewerEntrance, water, centerObject and directionalLight are used without such a test wherever
/// they are needed.
/// </summary>
public class GameGUI : MonoBehaviour
{
	public Camera mainCamera;
	/// <summary>
	/// Optional: Awake resets the HUD only when this is assigned.
	/// </summary>
	public GameHud gameHud;
	/// <summary>
	/// Night level lines and SwitchLight change this light's colour and turn it on or off, so it
	/// must be assigned in any scene that uses night or light switching.
	/// </summary>
	public Light directionalLight;
	/// <summary>
	/// Moved, not spawned, to the grid 'P' cell. It must be assigned whenever a level grid contains
	/// 'P', because that case uses it without a test.
	/// </summary>
	public GameObject miko;
	/// <summary>
	/// Moved together with miko to the 'P' cell, just below it and further back in z.
	/// </summary>
	public GameObject sewerEntrance;
	/// <summary>
	/// When set, the level file is always World1Levels/Intro and Start does not save the last
	/// played level.
	/// </summary>
	public bool introScene;
	public GameObject diamondPrefab;
	public GameObject boulderPrefab;
	public GameObject exitPrefab;
	public GameObject dirtPrefab;
	public GameObject batEnemyPrefab;
	public GameObject ghostBatEnemyPrefab;
	public GameObject ratEnemyPrefab;
	public GameObject skunkEnemyPrefab;
	public GameObject alligatorEnemyPrefab;
	/// <summary>
	/// Repositioned by createPuzzleFromFile to the middle of the parsed grid on every load,
	/// including loads where the file is missing.
	/// </summary>
	public GameObject centerObject;
	public GameObject pickupItemPrefab;
	/// <summary>
	/// Moved and activated only when a hasWater line is enabled. WaterRising raises it, and
	/// getWaterPositionY reads its height.
	/// </summary>
	public GameObject water;
	public GameObject snorkelFinPrefab;
	public GameObject minePrefab;
	public GameObject tinyMinePrefab;
	public GameObject exitArrowHelperPrefab;
	public GameObject noiseDetectorPrefab;
	public GameObject triggerLaserPrefab;
	public GameObject staticLaserPrefab;
	public GameObject ccCameraPrefab;
	public GameObject changeCameraPrefab;
	public GameObject showInstructionsPrefab;
	public GameObject signagePrefab;
	public GameObject rotaryLaserPrefab;
	public GameObject pressMachinePrefab;
	public GameObject machineGunPrefab;
	public GameObject key1Prefab;
	public GameObject key2Prefab;
	public GameObject movingLaserPrefab;
	public GameObject portalPrefab;
	public GameObject enemyColliderPrefab;
	public GameObject door2Prefab;
	public GameObject door3Prefab;
	public GameObject buttonPrefab;
	public GameObject memoryGamePrefab;
	public GameObject wallLevelTrigger1Prefab;
	public GameObject wallLevelTrigger2Prefab;
	public GameObject changeLightPrefab;
	public GameObject earthquakePrefab;
	public GameObject waterLeakPrefab;
	public GameObject oilTankPrefab;
	public GameObject tinyBubblePrefab;
	public GameObject bigBubblePrefab;
	public GameObject lavaEmitterPrefab;
	public GameObject dynamite1Prefab;
	public GameObject dynamite3Prefab;
	public GameObject plasmaBallPrefab;
	public GameObject singleClawPrefab;
	public GameObject doubleClawPrefab;
	public GameObject boulderTeleporterPrefab;
	public GameObject rayEmitterPrefab;
	public GameObject reflectionPanelPrefab;
	public GameObject rayCheckpointPrefab;
	public GameObject steelWallPrefab;
	public GameObject underwaterBubblesPrefab;
	public GameObject littleLightPrefab;
	public GameObject energyLightPrefab;
	public GameObject gaugePrefab;
	public GameObject enemyTeleporterPrefab;
	public GameObject mediumLightPrefab;
	public GameObject multipleTriggersTriggerPrefab;
	public GameObject triggerMultipleTriggersPrefab;
	public GameObject offTriggerMultipleTriggersPrefab;
	public GameObject timedTriggerMultipleTriggersPrefab;
	public GameObject colliderTriggerPrefab;
	public GameObject barrelPrefab;
	public GameObject tideControlPrefab;
	public GameObject changePowerPrefab;
	public GameObject triggerRaiseTidePrefab;
	public GameObject triggerLowerTidePrefab;
	public GameObject triggerTimedTriggerMultipleTriggersPrefab;
	public static string loadScene = "GameScene";
	/// <summary>
	/// Unix seconds of the last interstitial. While it is still 0, SecondsSinceLastInterstitial
	/// returns the whole current epoch time, a very large number.
	/// </summary>
	public static int lastInterstitialTime;
	/// <summary>
	/// One string per grid line, top row first. As an instance list it starts empty with each new
	/// scene instance, unlike the static sizes below, which createPuzzleFromFile has to reset
	/// itself.
	/// </summary>
	public List<string> gridStrings = new List<string>();
	public List<int> gridArchitecture = new List<int>();
	public List<int> gridCharacters = new List<int>();
	public List<GameObject> objectsArchitecture = new List<GameObject>();
	public List<GameObject> objectsCharacters = new List<GameObject>();
	public static int currentChoose = 0;
	/// <summary>
	/// Both are 0-based and start at -1. createPuzzleFromFile adds 1 to each when building the
	/// resource path, so chapter 1, level 4 reads World2Levels/5.
	/// </summary>
	public static int globalChapter = -1;
	public static int globalLevel = -1;
	public static int numberOfCourses = 40;
	public static int totalKeyFound = 0;
	public static int triggerOpen = 0;
	public static int triggerClose = 0;
	public static int dynamite = 0;
	public static int gaugeId = 0;
	public static int energyChange = 0;
	public static int targetingCount = 0;
	public static bool hasGhosts = false;
	public static bool hasLight = false;
	public static bool hasWater = false;
	public static bool hasEagleEye = false;
	public static bool hasGrabbing = false;
	public static bool hasExploding = false;
	public static bool hasBubbleBlower = false;
	public static bool isNight = false;
	public static bool cancelTideLower = false;
	public static bool cancelTideRaise = false;
	public static bool lightOn = false;
	/// <summary>
	/// Must already be true when this scene loads; otherwise Awake leaves the level unbuilt and
	/// loads startGame.
	/// </summary>
	public static bool started = false;
	public static bool isFree = false;
	/// <summary>
	/// When true, grid 'D' cells spawn no dirt object and exist only as characters in gridStrings
	/// for isPuzzlePositionDirt.
	/// </summary>
	public static bool useDynamicDirt = true;
	public static bool playedTimeOutSound = false;
	public static bool timedOut = false;
	public static bool choosingLevel = false;
	public static bool gamePlaying = false;
	public static bool gameFinished = false;
	public static bool gamePaused = false;
	/// <summary>
	/// Set by OnApplicationPause only when gamePlaying is true and gamePaused is false.
	/// </summary>
	public static bool escPaused = false;
	public static bool isMoving = false;
	public static bool playerDied = false;
	public static bool playerExplode = false;
	public static bool playerPunched = false;
	public static bool bloodExplode = false;
	public static bool playerFreeze = false;
	public static float drowningTime = 0f;
	public static bool dropItem = false;
	public static bool updateColliders = false;
	public static bool walking = false;
	public static bool bestScore = false;
	public static bool showWin = false;
	public static bool showLose = false;
	public static int totalPoints = 0;
	public static int startingPoints = 9000;
	public static int counter = 9000;
	public static int starsWon = 0;
	public static float showAdsTime = -1f;
	public static int deaths = 0;
	public static int finalPoints = 0;
	public static int batsKilled = 0;
	public static bool changedHeadlamp = false;
	/// <summary>
	/// Neither Awake nor Start clears this list, so whatever is added to it survives from level to
	/// level within a session.
	/// </summary>
	public static List<int> instructionsShown = new List<int>();
	public static bool bShowInstructions = false;
	public static string strIntructionsTitle = string.Empty;
	public static string strIntructionsText = string.Empty;
	public static bool showFinalButtons = false;
	public static bool showCourseClear = false;
	public static float originalFOV = 85f;
	public static int winningNumber = 9;
	public static int turnsLeft = 10;
	/// <summary>
	/// Widest grid row seen so far. createPuzzleFromFile sets it to 0 before parsing, and each
	/// longer grid line raises it.
	/// </summary>
	public static int maxColumns = 0;
	public static int maxRows = 0;
	/// <summary>
	/// These are the values used when a level file does not set these keys. Awake writes the same
	/// numbers back before each load, so both places must change together.
	/// </summary>
	public static int required = 4;
	public static int timetocomplete = 120;
	public static int bronze = 4000;
	public static int silver = 5000;
	public static int gold = 6000;
	public static int drowned = 0;
	public static int turnedOffLightsTimes = 0;
	public static bool showAchievementBanner = false;
	public static string[] loadedAchievements = new string[15];
	public static string[] achievementsID = new string[15];
	public static string[] achievementsTitles = new string[15];
	public static Texture2D[] achievementsLogo = new Texture2D[15];
	public static bool loggedIn = false;
	/// <summary>
	/// Per-tick y step for WaterRising, read from the fourth hasWater field. A negative value
	/// lowers the water on every tick, because the 26 limit only stops upward movement.
	/// </summary>
	private float waterMoveIncrement;
	public static GameObject selectedeffect;
	public static GameObject selectedeffect2;
	public static GameObject endofgameeffect;
	public static GameObject foundeffect;
	/// <summary>
	/// Set in Awake only after the started check passes, so when Awake bails out this keeps
	/// whatever it held before.
	/// </summary>
	public static GameGUI gameGui;
	/// <summary>
	/// Counts the gradient ticks of the current fade. SwitchLight zeroes it, and
	/// SwitchLightGradient ends the fade once it passes 45.
	/// </summary>
	private int switchLightCount;
	/// <summary>
	/// Per-tick steps, each one fiftieth of the day ambient grey or the chapter's directional
	/// colour. SwitchLight computes them, and SwitchLightGradient adds or subtracts them depending
	/// on isNight.
	/// </summary>
	private float ambientR;
	private float ambientG;
	private float ambientB;
	private float directionalR;
	private float directionalG;
	private float directionalB;
	/// <summary>
	/// Per-level reset. If the game was not entered through the start scene, it loads "startGame"
	/// and returns before any state is reset or the level is built.
	/// </summary>
	public void Awake()
	{
		if (!started)
		{
			// Returning from Awake does not stop Unity from calling Start on this object, so Start
			// tests started again itself before saving progress.
			Application.LoadLevel("startGame");
			return;
		}
		// Statics survive scene reloads, so every per-level flag and the level-file defaults must
		// be reset before createPuzzleFromFile, which overwrites them from the file.
		GameGUI.batsKilled = 0;
		GameGUI.changedHeadlamp = false;
		GameGUI.hasGhosts = false;
		GameGUI.hasLight = false;
		GameGUI.hasWater = false;
		GameGUI.hasEagleEye = false;
		GameGUI.hasGrabbing = false;
		GameGUI.hasExploding = false;
		GameGUI.hasBubbleBlower = false;
		GameGUI.isNight = false;
		GameGUI.updateColliders = false;
		GameGUI.required = 4;
		GameGUI.timetocomplete = 120;
		GameGUI.bronze = 4000;
		GameGUI.silver = 5000;
		GameGUI.gold = 6000;
		GameGUI.finalPoints = 0;
		GameGUI.totalPoints = 0;
		GameGUI.dynamite = 0;
		GameGUI.targetingCount = 0;
		GameGUI.bShowInstructions = false;
		GameGUI.strIntructionsTitle = string.Empty;
		GameGUI.strIntructionsText = string.Empty;
		// Assigned before the level is parsed, so any spawned object that reads gameGui during its
		// own Awake, which Instantiate runs at once for active objects, already sees this
		// instance.
		GameGUI.gameGui = this;
		GameGUI.triggerOpen = 0;
		GameGUI.triggerClose = 0;
		GameGUI.gaugeId = 0;
		GameGUI.energyChange = 0;
		GameGUI.startingPoints = 9000;
		GameGUI.timedOut = false;
		GameGUI.isMoving = false;
		GameGUI.showCourseClear = false;
		GameGUI.totalKeyFound = 0;
		GameGUI.playerDied = false;
		GameGUI.triggerOpen = 0;
		GameGUI.triggerClose = 0;
		GameGUI.playerExplode = false;
		GameGUI.playerFreeze = false;
		GameGUI.playerPunched = false;
		GameGUI.drowningTime = 0f;
		GameGUI.dropItem = false;
		GameGUI.bloodExplode = false;
		GameGUI.cancelTideLower = false;
		GameGUI.cancelTideRaise = false;
		GameGUI.walking = false;
		GameGUI.drowned = 0;
		GameGUI.turnedOffLightsTimes = 0;
		GameGUI.showAchievementBanner = false;
		// If any level line throws, the exception leaves Awake here, and the HUD reset and the
		// collection below are skipped.
		this.createPuzzleFromFile();
		// Unity's bool conversion is false for an unassigned or destroyed object, so a scene
		// without a HUD just skips the reset.
		if (this.gameHud)
		{
			this.gameHud.Reset();
		}
		// Collects the garbage left over from parsing the level and from the previous scene before
		// play begins.
		GC.Collect();
	}

    /// <summary>
    /// Start runs after every Awake in the scene, so these resets win over anything other objects
    /// set in their own Awake.
    /// </summary>
    public void Start()
	{
		// Physics.gravity is a global setting, so this value, about twice Unity's default of
		// -9.81, applies to every rigidbody and stays in effect after the scene changes.
		Physics.gravity = new Vector3(0f, -20f, 0f);
		GameGUI.batsKilled = 0;
		GameGUI.changedHeadlamp = false;
		GameGUI.playedTimeOutSound = false;
		GameGUI.timedOut = false;
		// gamePlaying is the flag that WaterRising and OnApplicationPause test before acting.
		GameGUI.gamePlaying = true;
		GameGUI.gameFinished = false;
		GameGUI.gamePaused = false;
		GameGUI.escPaused = false;
		GameGUI.bestScore = false;
		GameGUI.updateColliders = false;
		GameGUI.finalPoints = 0;
		GameGUI.totalKeyFound = 0;
		GameGUI.totalPoints = 0;
		GameGUI.triggerOpen = 0;
		GameGUI.triggerClose = 0;
		GameGUI.playerDied = false;
		GameGUI.playerExplode = false;
		GameGUI.playerFreeze = false;
		GameGUI.drowningTime = 0f;
		GameGUI.bloodExplode = false;
		GameGUI.targetingCount = 0;
		GameGUI.triggerOpen = 0;
		GameGUI.triggerClose = 0;
		GameGUI.gaugeId = 0;
		GameGUI.energyChange = 0;
		GameGUI.showWin = false;
		GameGUI.showLose = false;
		GameGUI.totalPoints = 0;
		// The countdown begins at startingPoints, which Awake restored to 9000.
		GameGUI.counter = GameGUI.startingPoints;
		GameGUI.starsWon = 0;
		GameGUI.dropItem = false;
		GameGUI.deaths = 0;
		GameGUI.showFinalButtons = false;
		// Unlike the other counters, drowned is read from saved preferences, replacing the 0 that
		// Awake set. PlayerPrefs.GetInt returns 0 when the key was never written.
		GameGUI.drowned = PlayerPrefs.GetInt("Drowned");
		GameGUI.turnedOffLightsTimes = 0;
		GameGUI.showAchievementBanner = false;
		// Remembers the last level played per chapter, except in the intro scene.
		if (GameGUI.started && !this.introScene)
		{
			// For chapter 2 and level 7 this writes 7 under the key LastPlayedWorld2; both numbers
			// are the 0-based values.
			PlayerPrefs.SetInt("LastPlayedWorld" + GameGUI.globalChapter, GameGUI.globalLevel);
			// Save writes the preferences out now instead of waiting for a normal application
			// quit.
			PlayerPrefs.Save();
		}
	}

    /// <summary>
    /// Called on both pause and resume. A running, unpaused game is put into the escape-pause state
    /// so it does not keep going while in the background.
    /// </summary>
    public void OnApplicationPause(bool paused)
	{
		if (GameGUI.gamePlaying && !GameGUI.gamePaused)
		{
			// Nothing here clears escPaused when the app resumes, so the flag is still set when
			// play returns to the foreground.
			GameGUI.escPaused = true;
		}
	}

	/// <summary>
	/// Some platforms report empty joystick names for disconnected slots, so only a non-blank name
	/// counts as a joystick.
	/// </summary>
	public static bool hasJoystick()
	{
		if (Input.GetJoystickNames().Length > 0)
		{
			// The loop test and each lookup call GetJoystickNames again; the first name that is
			// not blank after trimming returns true.
			for (int i = 0; i < Input.GetJoystickNames().Length; i++)
			{
				if (Input.GetJoystickNames()[i].Trim().Length > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Expects a bracketed "(x,y,z)" string of Euler angles in degrees. The first and last
	/// characters are dropped without checking what they are. Numbers are parsed with the invariant
	/// culture, so the decimal separator must be '.', whatever the device locale.
	/// </summary>
	public Quaternion parseQuaternionFromEulerString(string sourceString)
	{
		// A string shorter than two characters makes Substring throw, and "()" leaves an empty
		// string that float.Parse rejects.
		string numbers = sourceString.Substring(1, sourceString.Length - 2);
		Vector3 eulerAngles;
		// Numbers after the third are ignored, and fewer than three throws IndexOutOfRange when a
		// missing part is read.
		string[] parts = numbers.Split(',');
		// float.Parse with its default style accepts surrounding whitespace, so "(0, 90, 0)"
		// parses the same as "(0,90,0)".
		eulerAngles.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
		eulerAngles.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
		eulerAngles.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
		// Quaternion.Euler applies the z, x and y rotations in that order, so "(0,90,0)" is a
		// quarter turn about the y axis.
		return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
	}

	/// <summary>
	/// Same format as parseQuaternionFromEulerString: "(1.5,2,-3)" gives (1.5, 2, -3). Fewer than
	/// three numbers throws.
	/// </summary>
	public Vector3 parseVector3FromString(string sourceString)
	{
		// As with the rotation parser, the outer characters are dropped without being checked, so
		// "[1,2,3]" parses the same as "(1,2,3)".
		string numbers = sourceString.Substring(1, sourceString.Length - 2);
		Vector3 result;
		string[] parts = numbers.Split(',');
		result.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
		result.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
		result.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
		return result;
	}

	/// <summary>
	/// Parses one "key = value" line. Lines beginning with "//" and lines with no '=' after the
	/// first character are ignored, and unknown keys fall through the switch silently. Multi-field
	/// values are '|'-separated, and a missing required field throws IndexOutOfRange, which aborts
	/// loading the rest of the file.
	/// </summary>
	public void processPuzzleLine(string puzzleLine)
	{
		// A comment is recognised only when "//" begins the untrimmed line. An indented comment
		// that contains '=' still reaches the switch and is dropped there only because its key
		// matches no case. A line whose '=' is its first character has an empty key and is
		// skipped.
		if (puzzleLine.IndexOf("//") != 0 && puzzleLine.IndexOf("=") > 0)
		{
			// The key is everything before the first '=' and the value everything after it, so a
			// value may itself contain '='.
			string key = puzzleLine.Substring(0, puzzleLine.IndexOf("=")).Trim();
			// Key matching is exact and case-sensitive, so "Grid = ..." matches no case and the
			// line is ignored.
			string value = puzzleLine.Substring(puzzleLine.IndexOf("=") + 1).Trim();
			switch (key)
			{
			case "required":
				// Integer fields use int.Parse with the current culture, so text such as "4.0"
				// throws and stops the rest of the file from loading.
				GameGUI.required = int.Parse(value);
				break;
			case "timetocomplete":
				GameGUI.timetocomplete = int.Parse(value);
				break;
			case "bronze":
				GameGUI.bronze = int.Parse(value);
				break;
			case "silver":
				GameGUI.silver = int.Parse(value);
				break;
			case "gold":
				GameGUI.gold = int.Parse(value);
				break;
			case "dynamite":
				GameGUI.dynamite = int.Parse(value);
				break;
			case "hasLight":
				// Every flag key treats only 1 as true: 0, 2 and -1 all give false, while text
				// that is not an integer throws.
				GameGUI.hasLight = (int.Parse(value) == 1);
				break;
			case "hasEagleEye":
				GameGUI.hasEagleEye = (int.Parse(value) == 1);
				break;
			case "hasGrabbing":
				GameGUI.hasGrabbing = (int.Parse(value) == 1);
				break;
			case "hasExploding":
				GameGUI.hasExploding = (int.Parse(value) == 1);
				break;
			case "hasBubbleBlower":
				GameGUI.hasBubbleBlower = (int.Parse(value) == 1);
				break;
			// Value format: enabled|startY|startDelay|moveIncrement|interval. The rise is
			// scheduled only when enabled is 1, and WaterRising then runs every interval seconds
			// after startDelay.
			case "hasWater":
			{
				string[] fields = value.Split('|');
				string enabled = fields[0];
				string startY = fields[1];
				string startDelay = fields[2];
				string moveIncrement = fields[3];
				string interval = fields[4];
				// All five fields are read before the flag is checked, so even a disabled
				// "hasWater = 0" line needs five '|'-separated parts.
				GameGUI.hasWater = (int.Parse(enabled) == 1);
				if (GameGUI.hasWater)
				{
					// Only the height comes from the file; the water keeps the x and z it has in
					// the scene.
					this.water.transform.position = new Vector3(this.water.transform.position.x, float.Parse(startY, CultureInfo.InvariantCulture), this.water.transform.position.z);
					this.water.SetActive(true);
					this.waterMoveIncrement = float.Parse(moveIncrement, CultureInfo.InvariantCulture);
					// InvokeRepeating is keyed by method name, so a second hasWater line adds a
					// second rising schedule on top of the first.
					base.InvokeRepeating("WaterRising", float.Parse(startDelay, CultureInfo.InvariantCulture), float.Parse(interval, CultureInfo.InvariantCulture));
				}
				break;
			}
			// Night starts fully dark: the directional light is disabled and the ambient light is
			// set to the same dim grey that SwitchLightGradient ends on when fading to night.
			case "night":
				// A value other than 1 leaves the scene's existing lighting as it is rather than
				// forcing day colours.
				GameGUI.isNight = (int.Parse(value) == 1);
				if (GameGUI.isNight)
				{
					this.directionalLight.color = new Color(0f, 0f, 0f);
					this.directionalLight.gameObject.SetActive(false);
					RenderSettings.ambientLight = new Color(0.03137255f, 0.03137255f, 0.03137255f);
				}
				break;
			case "EnemyCollider":
				if (this.enemyColliderPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string direction = fields[3];
					// Each case takes all its fields out of the split before Instantiate, so a
					// missing field throws before anything spawns. Position and rotation are
					// parsed inside the Instantiate call, but the remaining fields are parsed only
					// after the object exists, so a malformed number there leaves a spawned object
					// behind with its prefab defaults.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.enemyColliderPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					// If the prefab lacks the script, the bool test fails and the remaining fields
					// are never parsed, so errors in them go unnoticed and the object keeps its
					// prefab values.
					EnemyCollider component = gameObject.GetComponent<EnemyCollider>();
					if (component)
					{
						component.direction = int.Parse(direction);
					}
				}
				break;
			case "WaterLeak":
				if (this.waterLeakPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string delay = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.waterLeakPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					WaterLeak component = gameObject.GetComponent<WaterLeak>();
					if (component)
					{
						// Fractional fields such as this delay are parsed with the invariant
						// culture, so they always need '.' as the decimal separator.
						component.delay = float.Parse(delay, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "Earthquake":
				if (this.earthquakePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string delay = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.earthquakePrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					Earthquake component = gameObject.GetComponent<Earthquake>();
					if (component)
					{
						// Unlike WaterLeak, whose delay is stored in a field, the delay here is
						// passed to playAfterDelay while the level loads, which happens inside
						// Awake.
						component.playAfterDelay(float.Parse(delay, CultureInfo.InvariantCulture));
					}
				}
				break;
			case "Signage":
				if (this.signagePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string sign = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.signagePrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					Signage component = gameObject.GetComponent<Signage>();
					if (component)
					{
						component.sign = int.Parse(sign);
					}
				}
				break;
			case "TriggerWallLever1":
				if (this.wallLevelTrigger1Prefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string openTrigger = fields[1];
					string closeTrigger = fields[2];
					// Neither lever line has a rotation field: TriggerWallLever1 always faces yaw
					// 180 and TriggerWallLever2 always uses zero rotation, so only the position
					// comes from the file.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.wallLevelTrigger1Prefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
					TriggerWallLever1 component = gameObject.GetComponent<TriggerWallLever1>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "TriggerWallLever2":
				if (this.wallLevelTrigger2Prefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string openTrigger = fields[1];
					string closeTrigger = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.wallLevelTrigger2Prefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					TriggerWallLever2 component = gameObject.GetComponent<TriggerWallLever2>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "RayEmitter":
				if (this.rayEmitterPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					// Only placement comes from the file. RayEmitter, PlasmaBall, Key1, Key2,
					// OilTank, LavaEmitter and exitArrowHelper lines all take just a position and
					// a rotation, and any later fields are ignored.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.rayEmitterPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "RayCheckpoint":
				if (this.rayCheckpointPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string openTrigger = fields[2];
					string closeTrigger = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.rayCheckpointPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					// The trigger numbers for this key are set on a RayFollow component, so the
					// script name differs from the key.
					RayFollow component = gameObject.GetComponent<RayFollow>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "ReflectionPanel":
				if (this.reflectionPanelPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string initialXRotate = fields[1];
					string rotateAmount = fields[2];
					// The first angle is used both for the spawn rotation about X and as the
					// component's initialXRotate, so the two always start equal.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.reflectionPanelPrefab, this.parseVector3FromString(position), Quaternion.Euler(float.Parse(initialXRotate, CultureInfo.InvariantCulture), 270f, 0f));
					RotationParentPanel component = gameObject.GetComponent<RotationParentPanel>();
					if (component)
					{
						// rotateAmount is stored on the component only, so the panel's starting
						// orientation comes from the first angle alone.
						component.initialXRotate = float.Parse(initialXRotate, CultureInfo.InvariantCulture);
						component.rotateAmount = float.Parse(rotateAmount, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "SingleClaw":
				if (this.singleClawPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string openTrigger = fields[2];
					// A single claw takes only an open trigger, with no close trigger field.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.singleClawPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					SingleClawDetails component = gameObject.GetComponent<SingleClawDetails>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
					}
				}
				break;
			case "EnemyTeleporter":
				if (this.enemyTeleporterPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string transportTo = fields[1];
					string minimumTime = fields[2];
					string maximumTime = fields[3];
					// Teleporter prefabs always spawn unrotated. transportTo uses the same
					// "(x,y,z)" format as the position, and minimumTime comes before maximumTime
					// in the line.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.enemyTeleporterPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					EnemyTeleporterDetails component = gameObject.GetComponent<EnemyTeleporterDetails>();
					if (component)
					{
						component.transportTo = this.parseVector3FromString(transportTo);
						component.minimumTime = float.Parse(minimumTime, CultureInfo.InvariantCulture);
						component.maximumTime = float.Parse(maximumTime, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "BoulderTeleporter":
				if (this.boulderTeleporterPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string transportTo = fields[1];
					string minimumTime = fields[2];
					string maximumTime = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.boulderTeleporterPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					BoulderTeleporterDetails component = gameObject.GetComponent<BoulderTeleporterDetails>();
					if (component)
					{
						component.transportTo = this.parseVector3FromString(transportTo);
						component.minimumTime = float.Parse(minimumTime, CultureInfo.InvariantCulture);
						component.maximumTime = float.Parse(maximumTime, CultureInfo.InvariantCulture);
					}
				}
				break;
			// Same as BoulderTeleporter but scaled to 0.9.
			case "TinyBoulderTeleporter":
				if (this.boulderTeleporterPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string transportTo = fields[1];
					string minimumTime = fields[2];
					string maximumTime = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.boulderTeleporterPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					// This key has no scale field, so the scale is fixed in code at 0.9 on every
					// axis.
					gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
					BoulderTeleporterDetails component = gameObject.GetComponent<BoulderTeleporterDetails>();
					if (component)
					{
						component.transportTo = this.parseVector3FromString(transportTo);
						component.minimumTime = float.Parse(minimumTime, CultureInfo.InvariantCulture);
						component.maximumTime = float.Parse(maximumTime, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "DoubleClaw":
				if (this.doubleClawPrefab)
				{
					string[] fields = value.Split('|');
					string firstClawPosition = fields[0];
					string firstClawRotation = fields[1];
					string secondClawPosition = fields[2];
					string secondClawRotation = fields[3];
					string openTrigger = fields[4];
					// The prefab is spawned at the origin; the two claws are then positioned
					// individually from fields 1 to 4.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.doubleClawPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					MultipleClawDetails component = gameObject.GetComponent<MultipleClawDetails>();
					if (component)
					{
						// The prefab's claws array needs at least two entries, and the claw
						// positions and rotations are set directly on each claw's transform.
						component.claws[0].transform.position = this.parseVector3FromString(firstClawPosition);
						component.claws[0].transform.rotation = this.parseQuaternionFromEulerString(firstClawRotation);
						component.claws[1].transform.position = this.parseVector3FromString(secondClawPosition);
						component.claws[1].transform.rotation = this.parseQuaternionFromEulerString(secondClawRotation);
						component.openTrigger = int.Parse(openTrigger);
					}
				}
				break;
			case "PlasmaBall":
				if (this.plasmaBallPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.plasmaBallPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "Key1":
				if (this.key1Prefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.key1Prefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "Key2":
				if (this.key2Prefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.key2Prefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "MemoryGame":
				if (this.memoryGamePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string gamesTurns = fields[1];
					string openTrigger = fields[2];
					// GetComponentInChildren also checks the root, so the MemoryGame script can
					// sit on the root or on a child. The root always faces yaw 180.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.memoryGamePrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
					MemoryGame component = gameObject.GetComponentInChildren<MemoryGame>();
					if (component)
					{
						component.gamesTurns = int.Parse(gamesTurns);
						component.openTrigger = int.Parse(openTrigger);
					}
				}
				break;
			case "Door":
				// Both door prefabs must be assigned, even though each line spawns only one of
				// them; otherwise the whole line is skipped.
				if (this.door2Prefab && this.door3Prefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string openTrigger = fields[2];
					string closeTrigger = fields[3];
					GameObject gameObject;
					// The door type is random (0 or 1) unless a sixth field gives it. A value that
					// is empty or fails to parse keeps the random choice rather than failing the
					// line.
					int doorType = UnityEngine.Random.Range(0, 2);
					try
					{
						if (fields.Length > 5 && fields[5].Length > 0)
						{
							doorType = int.Parse(fields[5]);
						}
					}
					catch (Exception)
					{
					}
					// Type 1 uses door2Prefab, and any other value, including 0, uses door3Prefab.
					if (doorType == 1)
					{
						gameObject = (GameObject)UnityEngine.Object.Instantiate(this.door2Prefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					}
					else
					{
						gameObject = (GameObject)UnityEngine.Object.Instantiate(this.door3Prefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					}
					try
					{
						// The fifth field is an optional scale; if it is empty or malformed, the
						// prefab's own scale is kept.
						if (fields.Length > 4 && fields[4].Length > 0)
						{
							gameObject.transform.localScale = this.parseVector3FromString(fields[4]);
						}
					}
					catch (Exception)
					{
					}
					Door component = gameObject.GetComponent<Door>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "Button":
				if (this.buttonPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string openTrigger = fields[2];
					string closeTrigger = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.buttonPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					Button component = gameObject.GetComponentInChildren<Button>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "MachineGun":
				if (this.machineGunPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.machineGunPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					// MachineGun, SteelWall and PickupItem lines take a third scale field and set
					// no component values.
					gameObject.transform.localScale = this.parseVector3FromString(scale);
				}
				break;
			case "SteelWall":
				if (this.steelWallPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.steelWallPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
				}
				break;
			case "PickupItem":
				if (this.pickupItemPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pickupItemPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
				}
				break;
			case "OilTank":
				if (this.oilTankPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.oilTankPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "ColliderTrigger":
				if (this.colliderTriggerPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string openTrigger = fields[3];
					string closeTrigger = fields[4];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.colliderTriggerPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					ColliderTriggerDetail component = gameObject.GetComponent<ColliderTriggerDetail>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "PressMachine":
				if (this.pressMachinePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string isAutomatic = fields[3];
					string startDelay = fields[4];
					string closeSpeed = fields[5];
					string openSpeed = fields[6];
					string delayOfNextPress = fields[7];
					// The ninth field (ignorePlayer) is optional and defaults to off, so older
					// eight-field lines still load.
					string ignorePlayer = "0";
					if (fields.Length > 8)
					{
						ignorePlayer = fields[8];
					}
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pressMachinePrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					PressMachine component = gameObject.GetComponent<PressMachine>();
					if (component)
					{
						// Like the flag keys, only 1 makes the press automatic, and the four
						// timing values that follow are floats.
						component.isAutomatic = (int.Parse(isAutomatic) == 1);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
						component.closeSpeed = float.Parse(closeSpeed, CultureInfo.InvariantCulture);
						component.openSpeed = float.Parse(openSpeed, CultureInfo.InvariantCulture);
						component.delayOfNextPress = float.Parse(delayOfNextPress, CultureInfo.InvariantCulture);
						component.ignorePlayer = (int.Parse(ignorePlayer) == 1);
					}
				}
				break;
			case "Portal":
				if (this.portalPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string direction = fields[1];
					string transportPosition = fields[2];
					// The fourth field is an optional Euler rotation; when it is absent, the
					// portal keeps zero rotation.
					string rotation = string.Empty;
					if (fields.Length > 3)
					{
						rotation = fields[3];
					}
					// The portal is always created unrotated. When a rotation field is given, it
					// is applied afterwards, and only if the Portal component was found.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.portalPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					Portal component = gameObject.GetComponent<Portal>();
					if (component)
					{
						component.direction = int.Parse(direction);
						component.transportPosition = this.parseVector3FromString(transportPosition);
						// An empty fourth field, as in "pos|1|target|", is treated the same as a
						// missing one.
						if (rotation.Length > 0)
						{
							component.transform.rotation = this.parseQuaternionFromEulerString(rotation);
						}
					}
				}
				break;
			case "AlligatorEnemy":
				if (this.alligatorEnemyPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string movementType = fields[1];
					// Line-placed alligators face yaw 180, while grid 'C' alligators face yaw 90
					// and have no movementType from the file.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.alligatorEnemyPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
					AlligatorEnemyDetails component = gameObject.GetComponent<AlligatorEnemyDetails>();
					if (component)
					{
						component.movementType = int.Parse(movementType);
					}
				}
				break;
			case "SkunkEnemy":
				if (this.skunkEnemyPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string movementType = fields[1];
					string force = fields[2];
					string waitTime = fields[3];
					// A skunk faces a yaw of 240 unless its movementType is 2, which faces 100.
					Quaternion rotation = Quaternion.Euler(0f, 240f, 0f);
					// movementType is parsed twice, once here to pick the facing and once when it
					// is copied to the component, so a bad value throws before anything spawns.
					if (int.Parse(movementType) == 2)
					{
						rotation = Quaternion.Euler(0f, 100f, 0f);
					}
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.skunkEnemyPrefab, this.parseVector3FromString(position), rotation);
					SkunkEnemyDetails component = gameObject.GetComponent<SkunkEnemyDetails>();
					if (component)
					{
						component.movementType = int.Parse(movementType);
						component.force = float.Parse(force, CultureInfo.InvariantCulture);
						component.waitTime = float.Parse(waitTime, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "BatEnemy":
				if (this.batEnemyPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string initialDirection = fields[1];
					string force = fields[2];
					string triggersOnly = fields[3];
					// Line bats face yaw 180 like grid 'B' bats, but only a line can set
					// initialDirection, force and triggersOnly; grid bats keep their prefab
					// values.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.batEnemyPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
					BatEnemyDetails component = gameObject.GetComponent<BatEnemyDetails>();
					if (component)
					{
						component.initialDirection = int.Parse(initialDirection);
						component.force = float.Parse(force, CultureInfo.InvariantCulture);
						component.triggersOnly = (int.Parse(triggersOnly) == 1);
					}
				}
				break;
			case "GhostBatEnemy":
				if (this.ghostBatEnemyPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string initialDirection = fields[1];
					string force = fields[2];
					string triggersOnly = fields[3];
					// Ghost bats are set up through the same BatEnemyDetails component and the
					// same four-field layout as ordinary bats.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.ghostBatEnemyPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
					BatEnemyDetails component = gameObject.GetComponent<BatEnemyDetails>();
					if (component)
					{
						component.initialDirection = int.Parse(initialDirection);
						component.force = float.Parse(force, CultureInfo.InvariantCulture);
						component.triggersOnly = (int.Parse(triggersOnly) == 1);
					}
				}
				break;
			case "LavaEmitter":
				if (this.lavaEmitterPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.lavaEmitterPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "exitArrowHelper":
				if (this.exitArrowHelperPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.exitArrowHelperPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
				}
				break;
			case "ccCamera":
				if (this.ccCameraPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string isStatic = fields[3];
					string startingRotation = fields[4];
					string rotationAngle = fields[5];
					string rotateSpeed = fields[6];
					string sideReachWait = fields[7];
					string rayLength = fields[8];
					string yOffset = fields[9];
					// All ten fields are required; with fewer, indexing fails before the camera is
					// spawned. The settings go to a CcCam found on the root or a child.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.ccCameraPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					CcCam component = gameObject.GetComponentInChildren<CcCam>();
					if (component)
					{
						component.isStatic = (int.Parse(isStatic) == 1);
						component.startingRotation = float.Parse(startingRotation, CultureInfo.InvariantCulture);
						component.rotationAngle = float.Parse(rotationAngle, CultureInfo.InvariantCulture);
						component.ccCamRotateSpeed = float.Parse(rotateSpeed, CultureInfo.InvariantCulture);
						component.sideReachWait = float.Parse(sideReachWait, CultureInfo.InvariantCulture);
						component.rayLength = float.Parse(rayLength, CultureInfo.InvariantCulture);
						component.yOffset = float.Parse(yOffset, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "Gauge":
				if (this.gaugePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					// This local gaugeId holds the file text and hides the static field of the
					// same name inside this block. The static GameGUI.gaugeId is not changed by a
					// Gauge line.
					string gaugeId = fields[2];
					string openTrigger = fields[3];
					string closeTrigger = fields[4];
					string startEnergy = fields[5];
					string targetEnergy = fields[6];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.gaugePrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					Gauge component = gameObject.GetComponent<Gauge>();
					if (component)
					{
						component.gaugeId = int.Parse(gaugeId);
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
						component.startEnergy = int.Parse(startEnergy);
						component.targetEnergy = int.Parse(targetEnergy);
					}
				}
				break;
			case "ChangePower":
				if (this.changePowerPrefab)
				{
					string[] fields = value.Split('|');
					string openTrigger = fields[0];
					string closeTrigger = fields[1];
					string lightEnergy = fields[2];
					string gaugeId = fields[3];
					// Objects with no placement fields, such as this one and the trigger and tide
					// objects below, are spawned at the origin with zero rotation.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.changePowerPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					ChangePowerDetails component = gameObject.GetComponent<ChangePowerDetails>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
						component.lightEnergy = int.Parse(lightEnergy);
						component.gaugeId = int.Parse(gaugeId);
					}
				}
				break;
			case "EnergyLight":
				if (this.energyLightPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string openTrigger = fields[3];
					string closeTrigger = fields[4];
					string lightEnergy = fields[5];
					string gaugeId = fields[6];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.energyLightPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					EnergyLight component = gameObject.GetComponent<EnergyLight>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
						component.lightEnergy = int.Parse(lightEnergy);
						component.gaugeId = int.Parse(gaugeId);
					}
				}
				break;
			case "MovingLaser":
				if (this.movingLaserPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string startPosition = fields[2];
					string endPosition = fields[3];
					string laserEffectiveDistance = fields[4];
					string speed = fields[5];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.movingLaserPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					MovingLaser component = gameObject.GetComponentInChildren<MovingLaser>();
					if (component)
					{
						// Both end points are local positions, relative to each dummy's parent
						// transform, not world positions.
						component.dummyStartPos.localPosition = this.parseVector3FromString(startPosition);
						component.dummyEndPos.localPosition = this.parseVector3FromString(endPosition);
						component.laserEffectiveDistance = float.Parse(laserEffectiveDistance, CultureInfo.InvariantCulture);
						component.speed = float.Parse(speed, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "NoiseDetector":
				if (this.noiseDetectorPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string detectionRate = fields[2];
					string growSpeed = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.noiseDetectorPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					NoiseDetector component = gameObject.GetComponentInChildren<NoiseDetector>();
					if (component)
					{
						component.detectionRate = float.Parse(detectionRate, CultureInfo.InvariantCulture);
						component.growSpeed = float.Parse(growSpeed, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "UnderwaterBubbles":
				if (this.underwaterBubblesPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					// UnderwaterBubbles, LittleLight, MediumLight, Mine, TinyMine and Barrel lines
					// read only a position, and their rotations are fixed in code.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.underwaterBubblesPrefab, this.parseVector3FromString(position), Quaternion.Euler(270f, 0f, 0f));
				}
				break;
			case "LittleLight":
				if (this.littleLightPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.littleLightPrefab, this.parseVector3FromString(position), Quaternion.Euler(270f, 180f, 0f));
				}
				break;
			case "MediumLight":
				if (this.mediumLightPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.mediumLightPrefab, this.parseVector3FromString(position), Quaternion.Euler(270f, 180f, 0f));
				}
				break;
			case "Mine":
				if (this.minePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.minePrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
				}
				break;
			case "TinyMine":
				if (this.tinyMinePrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.tinyMinePrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
				}
				break;
			case "Barrel":
				if (this.barrelPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.barrelPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 180f, 0f));
				}
				break;
			case "MultipleTriggersTrigger":
				if (this.multipleTriggersTriggerPrefab)
				{
					string[] fields = value.Split('|');
					string activateTriggers = fields[0];
					string openTrigger = fields[1];
					string closeTrigger = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.multipleTriggersTriggerPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					MultipleTriggerTrigger component = gameObject.GetComponent<MultipleTriggerTrigger>();
					if (component)
					{
						// The list of triggers is passed on as raw text; setActivateTriggers, like
						// the setOpenTriggers and setCloseTriggers calls below, decides how it is
						// split.
						component.setActivateTriggers(activateTriggers);
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
					}
				}
				break;
			case "TriggerTimedTriggerMultipleTriggers":
				if (this.triggerTimedTriggerMultipleTriggersPrefab)
				{
					string[] fields = value.Split('|');
					string startTrigger = fields[0];
					string stopTrigger = fields[1];
					string startDelay = fields[2];
					string interval = fields[3];
					string openTriggers = fields[4];
					string closeTriggers = fields[5];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.triggerTimedTriggerMultipleTriggersPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					TriggerTimedTriggerMultipleTriggers component = gameObject.GetComponent<TriggerTimedTriggerMultipleTriggers>();
					if (component)
					{
						component.startTrigger = int.Parse(startTrigger);
						component.stopTrigger = int.Parse(stopTrigger);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
						component.interval = float.Parse(interval, CultureInfo.InvariantCulture);
						component.setOpenTriggers(openTriggers);
						component.setCloseTriggers(closeTriggers);
					}
				}
				break;
			case "TimedTriggerMultipleTriggers":
				if (this.timedTriggerMultipleTriggersPrefab)
				{
					string[] fields = value.Split('|');
					string startDelay = fields[0];
					string interval = fields[1];
					string openTriggers = fields[2];
					string closeTriggers = fields[3];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.timedTriggerMultipleTriggersPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					TimedTriggerMultipleTriggers component = gameObject.GetComponent<TimedTriggerMultipleTriggers>();
					if (component)
					{
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
						component.interval = float.Parse(interval, CultureInfo.InvariantCulture);
						component.setOpenTriggers(openTriggers);
						component.setCloseTriggers(closeTriggers);
					}
				}
				break;
			case "OffTriggerMultipleTriggers":
				if (this.offTriggerMultipleTriggersPrefab)
				{
					string[] fields = value.Split('|');
					string activateTrigger = fields[0];
					string openTriggers = fields[1];
					string closeTriggers = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.offTriggerMultipleTriggersPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					OffTriggerMultipleTriggers component = gameObject.GetComponent<OffTriggerMultipleTriggers>();
					if (component)
					{
						component.activateTrigger = int.Parse(activateTrigger);
						component.setOpenTriggers(openTriggers);
						component.setCloseTriggers(closeTriggers);
					}
				}
				break;
			case "TriggerMultipleTriggers":
				if (this.triggerMultipleTriggersPrefab)
				{
					string[] fields = value.Split('|');
					string activateTrigger = fields[0];
					string openTriggers = fields[1];
					string closeTriggers = fields[2];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.triggerMultipleTriggersPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					TriggerMultipleTriggers component = gameObject.GetComponent<TriggerMultipleTriggers>();
					if (component)
					{
						component.activateTrigger = int.Parse(activateTrigger);
						component.setOpenTriggers(openTriggers);
						component.setCloseTriggers(closeTriggers);
					}
				}
				break;
			case "TriggerRaiseTide":
				if (this.triggerRaiseTidePrefab)
				{
					string[] fields = value.Split('|');
					string openTrigger = fields[0];
					string closeTrigger = fields[1];
					string raiseAmount = fields[2];
					string startDelay = fields[3];
					string timeIncrement = fields[4];
					string moveIncrement = fields[5];
					string maxYPos = fields[6];
					// Raise and lower tide lines share a layout: two trigger numbers, an amount, a
					// start delay, a time step, a move step, and a limit on y.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.triggerRaiseTidePrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					TriggerRaiseTideDetails component = gameObject.GetComponent<TriggerRaiseTideDetails>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
						component.raiseAmount = float.Parse(raiseAmount, CultureInfo.InvariantCulture);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
						component.timeIncrement = float.Parse(timeIncrement, CultureInfo.InvariantCulture);
						component.moveIncrement = float.Parse(moveIncrement, CultureInfo.InvariantCulture);
						component.maxYPos = float.Parse(maxYPos, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "TriggerLowerTide":
				if (this.triggerLowerTidePrefab)
				{
					string[] fields = value.Split('|');
					string openTrigger = fields[0];
					string closeTrigger = fields[1];
					string lowerAmount = fields[2];
					string startDelay = fields[3];
					string timeIncrement = fields[4];
					string moveIncrement = fields[5];
					string minYPos = fields[6];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.triggerLowerTidePrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					TriggerLowerTideDetails component = gameObject.GetComponent<TriggerLowerTideDetails>();
					if (component)
					{
						component.openTrigger = int.Parse(openTrigger);
						component.closeTrigger = int.Parse(closeTrigger);
						component.lowerAmount = float.Parse(lowerAmount, CultureInfo.InvariantCulture);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
						component.timeIncrement = float.Parse(timeIncrement, CultureInfo.InvariantCulture);
						component.moveIncrement = float.Parse(moveIncrement, CultureInfo.InvariantCulture);
						component.minYPos = float.Parse(minYPos, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "TideControl":
				if (this.tideControlPrefab)
				{
					string[] fields = value.Split('|');
					string rising = fields[0];
					string startDelay = fields[1];
					string timeIncrement = fields[2];
					string moveIncrement = fields[3];
					string topYPos = fields[4];
					string bottomYPos = fields[5];
					string switchTideDelay = fields[6];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.tideControlPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
					TideControlDetails component = gameObject.GetComponent<TideControlDetails>();
					if (component)
					{
						// rising follows the usual rule: only 1 is true. The top and bottom
						// positions are the two y limits for the tide.
						component.rising = (int.Parse(rising) == 1);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
						component.timeIncrement = float.Parse(timeIncrement, CultureInfo.InvariantCulture);
						component.moveIncrement = float.Parse(moveIncrement, CultureInfo.InvariantCulture);
						component.topYPos = float.Parse(topYPos, CultureInfo.InvariantCulture);
						component.bottomYPos = float.Parse(bottomYPos, CultureInfo.InvariantCulture);
						component.switchTideDelay = float.Parse(switchTideDelay, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "ChangeCamera":
				if (this.changeCameraPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string scale = fields[1];
					string targetOffset = fields[2];
					string followSpeed = fields[3];
					// Camera-change areas are always unrotated, so only the scale shapes them.
					// targetOffset is a "(x,y,z)" vector and followSpeed is a float.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.changeCameraPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					ChangeCameraFollow component = gameObject.GetComponent<ChangeCameraFollow>();
					if (component)
					{
						component.targetOffset = this.parseVector3FromString(targetOffset);
						component.followSpeed = float.Parse(followSpeed, CultureInfo.InvariantCulture);
					}
				}
				break;
			// The third field is read but never applied to the spawned object.
			case "ChangeLight":
				if (this.changeLightPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string scale = fields[1];
					string unused = fields[2];
					string state = fields[3];
					string switchTrigger = fields[4];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.changeLightPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					ChangeLight component = gameObject.GetComponent<ChangeLight>();
					if (component)
					{
						component.state = int.Parse(state);
						component.switchTrigger = int.Parse(switchTrigger);
					}
				}
				break;
			case "ShowInstructions":
				if (this.showInstructionsPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string scale = fields[1];
					// localId should stay below 100; on level 3 a local id of 101 gives 401, the
					// same id as local id 1 on level 4.
					string localId = fields[2];
					string instructionsTitle = fields[3];
					string instructionsText = fields[4];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.showInstructionsPrefab, this.parseVector3FromString(position), Quaternion.Euler(0f, 0f, 0f));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					ShowInstructions component = gameObject.GetComponent<ShowInstructions>();
					if (component)
					{
						// The id is made unique across levels by combining the level and the local
						// number: level 3 with local id 2 gives 302.
						component.instructionId = GameGUI.globalLevel * 100 + int.Parse(localId);
						// The title is used as written, with no newline conversion, unlike the
						// text below.
						component.strIntructionsTitle = instructionsTitle;
						// Level files store line breaks as the two characters backslash and n;
						// they are turned into real newlines here.
						component.strIntructionsText = instructionsText.Replace("\\n", "\n");
					}
				}
				break;
			case "RotaryLaser":
				if (this.rotaryLaserPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string direction = fields[3];
					string startingRotationY = fields[4];
					string rotationSpeed = fields[5];
					string laserReach = fields[6];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.rotaryLaserPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					RotaryLaser component = gameObject.GetComponentInChildren<RotaryLaser>();
					if (component)
					{
						// direction is read as a float here, while other keys read their direction
						// field as an integer.
						component.direction = float.Parse(direction, CultureInfo.InvariantCulture);
						component.startingRotationY = float.Parse(startingRotationY, CultureInfo.InvariantCulture);
						component.rotationSpeed = float.Parse(rotationSpeed, CultureInfo.InvariantCulture);
						component.laserReach = float.Parse(laserReach, CultureInfo.InvariantCulture);
					}
				}
				break;
			case "StaticLaser":
				if (this.staticLaserPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string requireKeyToShutdown = fields[3];
					string howManyKeyRequired = fields[4];
					string laserOnTime = fields[5];
					string laserOffTimeMin = fields[6];
					string laserOffTimeMax = fields[7];
					string startDelay = fields[8];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.staticLaserPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					StaticLaser component = gameObject.GetComponent<StaticLaser>();
					if (component)
					{
						// StaticLaser lines need all nine fields, even when requireKeyToShutdown
						// is 0 and the key count is not needed.
						component.requireKeyToShutdown = (int.Parse(requireKeyToShutdown) == 1);
						component.howManyKeyRequired = int.Parse(howManyKeyRequired);
						component.laserOnTime = float.Parse(laserOnTime, CultureInfo.InvariantCulture);
						component.laserOffTimeMin = float.Parse(laserOffTimeMin, CultureInfo.InvariantCulture);
						component.laserOffTimeMax = float.Parse(laserOffTimeMax, CultureInfo.InvariantCulture);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
					}
				}
				break;
			// Shares StaticLaser and the same nine-field layout as StaticLaser; only the prefab
			// differs.
			case "TriggerLaser":
				if (this.triggerLaserPrefab)
				{
					string[] fields = value.Split('|');
					string position = fields[0];
					string rotation = fields[1];
					string scale = fields[2];
					string requireKeyToShutdown = fields[3];
					string howManyKeyRequired = fields[4];
					string laserOnTime = fields[5];
					string laserOffTimeMin = fields[6];
					string laserOffTimeMax = fields[7];
					string startDelay = fields[8];
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.triggerLaserPrefab, this.parseVector3FromString(position), this.parseQuaternionFromEulerString(rotation));
					gameObject.transform.localScale = this.parseVector3FromString(scale);
					StaticLaser component = gameObject.GetComponent<StaticLaser>();
					if (component)
					{
						component.requireKeyToShutdown = (int.Parse(requireKeyToShutdown) == 1);
						component.howManyKeyRequired = int.Parse(howManyKeyRequired);
						component.laserOnTime = float.Parse(laserOnTime, CultureInfo.InvariantCulture);
						component.laserOffTimeMin = float.Parse(laserOffTimeMin, CultureInfo.InvariantCulture);
						component.laserOffTimeMax = float.Parse(laserOffTimeMax, CultureInfo.InvariantCulture);
						component.startDelay = float.Parse(startDelay, CultureInfo.InvariantCulture);
					}
				}
				break;
			// Each "grid" line adds one row in file order, so the order of grid lines in the file
			// is the vertical order of the stage. Characters with no case (for example 'W' or
			// spaces) spawn nothing here but stay in gridStrings for the rock and dirt lookups.
			case "grid":
				// The value was trimmed, so spaces at either end of a row are dropped; an indented
				// row shifts left, and column 0 is its first visible character.
				this.gridStrings.Add(value);
				// maxColumns tracks the widest row, because rows may differ in length;
				// centerObject placement uses it.
				if (value.Length > GameGUI.maxColumns)
				{
					GameGUI.maxColumns = value.Length;
				}
				// Each cell maps to world x = -20 + column and y = 43 - row, plus a small offset
				// per type. Column 5 of row 2 gives x = -15, y = 41.
				for (int i = 0; i < value.Length; i++)
				{
					// Letters are case-sensitive: 'a' and 'A' are the tiny and big bubbles, 'm'
					// and 'M' the tiny and normal mines, and 't' and 'T' the two dynamite prefabs.
					switch (value.ToCharArray()[i])
					{
					case 'B':
					{
						if (!this.batEnemyPrefab)
						{
							break;
						}
						// gridStrings.Count - 1 is the index of the row just added, because the
						// row is added before this loop.
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.batEnemyPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.2f, 20.4f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 'C':
					{
						if (!this.alligatorEnemyPrefab)
						{
							break;
						}
						// Grid alligators face yaw 90, and like other grid spawns they get no
						// settings from the file.
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.alligatorEnemyPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.4f, 20.2f), Quaternion.Euler(0f, 90f, 0f));
						break;
					}
					// Grid dirt is only spawned as an object when useDynamicDirt is off; otherwise
					// 'D' cells stay in gridStrings for the dirt lookup.
					case 'D':
					{
						if (!this.dirtPrefab || GameGUI.useDynamicDirt)
						{
							break;
						}
						// Dirt sits half a cell right of and below the other objects at z 20, so
						// row 0, column 0 puts it at (-19.5, 42.5, 20).
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.dirtPrefab, new Vector3(-20f + (float)i * 1f + 0.5f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.5f, 20f), Quaternion.Euler(0f, 0f, 0f));
						break;
					}
					// 'F' and 'O' spawn the same boulder, but 'F' activates it at once.
					case 'F':
					{
						if (!this.boulderPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.boulderPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.01f, 20.2f), Quaternion.Euler(0f, 0f, 0f));
						BoulderDetails component = gameObject.GetComponent<BoulderDetails>();
						if (component)
						{
							component.FastActivate();
						}
						break;
					}
					case 'G':
					{
						if (!this.ghostBatEnemyPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.ghostBatEnemyPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.2f, 20.4f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 'I':
					{
						if (!this.pickupItemPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pickupItemPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.3f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 'L':
					{
						if (!this.plasmaBallPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.plasmaBallPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.2f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 'M':
					{
						if (!this.minePrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.minePrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.4f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 'O':
					{
						if (!this.boulderPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.boulderPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.01f, 20.2f), Quaternion.Euler(0f, 0f, 0f));
						break;
					}
					// The player and the sewer entrance are moved, not spawned, so when a grid has
					// more than one 'P', the last one wins.
					case 'P':
						// The player stands 0.3 above the row line, and the entrance sits 0.05
						// below it and further back at z 20.75. In row 3, column 0, miko goes to
						// (-20, 40.3, 20.2).
						this.miko.transform.position = new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.3f, 20.2f);
						this.sewerEntrance.transform.position = new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.05f, 20.75f);
						break;
					case 'R':
					{
						if (!this.ratEnemyPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.ratEnemyPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.5f, 20.2f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 'S':
					{
						if (!this.snorkelFinPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.snorkelFinPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.2f), Quaternion.Euler(270f, 270f, 0f));
						break;
					}
					case 'T':
					{
						if (!this.dynamite3Prefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.dynamite3Prefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.01f, 20.2f), Quaternion.Euler(10f, 0f, 0f));
						break;
					}
					case 'U':
					{
						if (!this.barrelPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.barrelPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.2f), Quaternion.Euler(90f, 90f, 0f));
						break;
					}
					case 'V':
					{
						if (!this.diamondPrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.diamondPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.2f), Quaternion.Euler(270f, 270f, 0f));
						break;
					}
					case 'X':
					{
						if (!this.exitPrefab)
						{
							break;
						}
						// The exit shares the entrance's depth of z 20.75 and sits half a unit
						// below the row line.
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.exitPrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f - 0.5f, 20.75f), Quaternion.Euler(0f, 0f, 0f));
						break;
					}
					case 'a':
					{
						if (!this.tinyBubblePrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.tinyBubblePrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.01f, 20.2f), Quaternion.Euler(0f, 0f, 0f));
						break;
					}
					case 'A':
					{
						if (!this.bigBubblePrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.bigBubblePrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.01f, 20.2f), Quaternion.Euler(0f, 0f, 0f));
						break;
					}
					case 'm':
					{
						if (!this.tinyMinePrefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.tinyMinePrefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f, 20.4f), Quaternion.Euler(0f, 180f, 0f));
						break;
					}
					case 't':
					{
						if (!this.dynamite1Prefab)
						{
							break;
						}
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.dynamite1Prefab, new Vector3(-20f + (float)i * 1f, 43f - (float)(this.gridStrings.Count - 1) * 1f + 0.01f, 20.2f), Quaternion.Euler(10f, 0f, 0f));
						break;
					}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Anything outside the grid, including past the end of a shorter row, counts as rock, as does
	/// 'W'. So callers can probe neighbours without bounds checks.
	/// </summary>
	public bool isPuzzlePositionRock(int x, int y)
	{
		// maxRows is only set after all lines are parsed, so during parsing it is 0 and every
		// position reads as rock.
		if (y > -1 && y < GameGUI.maxRows && x > -1 && x < this.gridStrings[y].Length && this.gridStrings[y][x] != 'W')
		{
			// Here y is a row index growing downward from the top row and x is a column, so 'D'
			// cells and spaces inside a row are open, not rock.
			return false;
		}
		return true;
	}

	/// <summary>
	/// Converts a world-style position into grid indices: x shifts by 10 and y is flipped around
	/// 43. For example, (15, 40) checks grid column 5, row 3.
	/// </summary>
	public bool isSculpturePositionRock(int x, int y)
	{
		return this.isPuzzlePositionRock(x - 10, 43 - y);
	}

	/// <summary>
	/// Out-of-range positions are never dirt; only a 'D' cell inside a row is.
	/// </summary>
	public bool isPuzzlePositionDirt(int x, int y)
	{
		return y > -1 && y < GameGUI.maxRows && x > -1 && x < this.gridStrings[y].Length && this.gridStrings[y][x] == 'D';
	}

	/// <summary>
	/// Uses a different mapping from isSculpturePositionRock: x shifts by 3 and y is flipped around
	/// the row count plus 3. With 20 rows, (8, 20) checks column 5, row 3.
	/// </summary>
	public bool isSculpturePositionDirt(int x, int y)
	{
		return this.isPuzzlePositionDirt(x - 3, this.gridStrings.Count + 3 - y);
	}

	/// <summary>
	/// Builds the stage from a Resources text asset. Chapter 0, level 0 loads "World1Levels/1", and
	/// the intro scene always loads "World1Levels/Intro".
	/// </summary>
	public void createPuzzleFromFile()
	{
		// Integers are concatenated into the path, so chapter 0, level 4 gives World1Levels/5.
		// Resources paths carry no file extension.
		string resourcePath = "World" + (GameGUI.globalChapter + 1) + "Levels/" + (GameGUI.globalLevel + 1);
		if (this.introScene)
		{
			resourcePath = "World1Levels/Intro";
		}
		// The as cast gives null when the path does not exist or the asset is not a text asset,
		// which the test below handles.
		TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;
		// Both sizes are reset before parsing because they are static and would otherwise carry
		// over the previous level's width.
		GameGUI.maxColumns = 0;
		GameGUI.maxRows = 0;
		// If the asset is missing, nothing is spawned and the grid stays empty, but the centre is
		// still placed.
		if (textAsset != null)
		{
			// Splitting on '\n' leaves a trailing '\r' on Windows line endings; processPuzzleLine
			// trims the key and value, which removes it.
			string[] lines = textAsset.text.Split('\n');
			// Lines run in file order, so grid rows stack in that order and later lines see flags
			// that earlier lines set. An exception from any line leaves this method at once, so
			// maxRows stays 0 and centerObject is not moved.
			for (int i = 0; i < lines.Length; i++)
			{
				this.processPuzzleLine(lines[i]);
			}
		}
		// maxRows is set only here, after all lines are read, so the rock and dirt lookups are
		// only meaningful once loading has finished.
		GameGUI.maxRows = this.gridStrings.Count;
		// Centres centerObject on the parsed grid. With 40 columns and 20 rows it lands at x = -20
		// + 20 * 0.9 = -2 and y = 43.5 - 10 = 33.5. An empty or missing level file gives (-20,
		// 43.5).
		this.centerObject.transform.position = new Vector3(-20f + (float)GameGUI.maxColumns / 2f * 0.9f, 43.5f - (float)GameGUI.maxRows / 2f * 1f, 21f);
	}

	/// <summary>
	/// Counts gridStrings directly, so unlike maxRows it is already correct while the file is still
	/// being parsed.
	/// </summary>
	public int getCaveRows()
	{
		return this.gridStrings.Count;
	}

	/// <summary>
	/// Reports the length of the first row only, which can differ from maxColumns when rows have
	/// uneven lengths.
	/// </summary>
	public int getCaveColumns()
	{
		if (this.gridStrings.Count > 0)
		{
			return this.gridStrings[0].Length;
		}
		return 0;
	}

	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, truncated to int; used as a timestamp that
	/// SecondsSinceLastInterstitial subtracts from.
	/// </summary>
	public static int GetCurrentTime()
	{
		// The epoch has no DateTimeKind, and subtraction ignores kinds, so this counts UTC
		// seconds; the cast drops the fractional second.
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	public static int SecondsSinceLastInterstitial()
	{
		// With the last interstitial stamped at 1000 and the current time 1090, this returns 90.
		return GameGUI.GetCurrentTime() - GameGUI.lastInterstitialTime;
	}

	/// <summary>
	/// Daylight tint per chapter. Chapters outside 0 to 5, including the initial -1, use the
	/// chapter 0 colour.
	/// </summary>
	public static Color getDirectionalLightColor()
	{
		if (GameGUI.globalChapter == 0)
		{
			// Chapter 0 and the fallback below share one colour, so changing only one of them
			// makes chapter 0 differ from chapters outside 0 to 5.
			return new Color(0.3137255f, 0.44705883f, 1f);
		}
		if (GameGUI.globalChapter == 1)
		{
			return new Color(0.5372549f, 0.52156866f, 0.6117647f);
		}
		if (GameGUI.globalChapter == 2)
		{
			return new Color(0.62352943f, 0.36862746f, 0.6392157f);
		}
		if (GameGUI.globalChapter == 3)
		{
			return new Color(0.8392157f, 0.3137255f, 0.3137255f);
		}
		if (GameGUI.globalChapter == 4)
		{
			return new Color(0.98039216f, 0.9843137f, 0.49411765f);
		}
		if (GameGUI.globalChapter == 5)
		{
			return new Color(0.5882353f, 0.5882353f, 0.9843137f);
		}
		return new Color(0.3137255f, 0.44705883f, 1f);
	}

	/// <summary>
	/// Starts a fade between day and night lighting in 1/50 steps. The target is the current state
	/// of isNight, so callers set isNight before calling. Any fade already in progress is cancelled
	/// first so two fades never stack.
	/// </summary>
	public void SwitchLight()
	{
		base.CancelInvoke("SwitchLightGradient");
		// The same day grey is written again in SwitchLightGradient's final snap, so both values
		// must match.
		Color dayAmbientColor = new Color(0.75686276f, 0.75686276f, 0.75686276f);
		// Per-tick ambient step: 0.757 / 50 is about 0.0151 per channel.
		this.ambientR = dayAmbientColor.r / 50f;
		this.ambientG = dayAmbientColor.g / 50f;
		this.ambientB = dayAmbientColor.b / 50f;
		// Each directional step is one fiftieth of this chapter's colour, so the fade reaches that
		// colour rather than white.
		Color directionalLightColor = GameGUI.getDirectionalLightColor();
		this.directionalR = directionalLightColor.r / 50f;
		this.directionalG = directionalLightColor.g / 50f;
		this.directionalB = directionalLightColor.b / 50f;
		if (GameGUI.isNight)
		{
			// Going to night, the fade starts from full day values even if the scene was already
			// darker; going to day, it starts from full night values.
			this.directionalLight.color = GameGUI.getDirectionalLightColor();
			this.directionalLight.gameObject.SetActive(true);
			RenderSettings.ambientLight = dayAmbientColor;
			this.switchLightCount = 0;
		}
		else
		{
			this.directionalLight.color = new Color(0f, 0f, 0f);
			// The light is enabled while still black so the fade-in shows; for night it stays on
			// during the dimming, and the final snap turns it off.
			this.directionalLight.gameObject.SetActive(true);
			RenderSettings.ambientLight = new Color(0.03137255f, 0.03137255f, 0.03137255f);
			this.switchLightCount = 0;
		}
		// One tick every 0.012 s. SwitchLightGradient snaps to the final colours on the 46th tick,
		// so a fade lasts about 0.55 s.
		base.InvokeRepeating("SwitchLightGradient", 0.012f, 0.012f);
	}

	public void SwitchLightGradient()
	{
		// isNight is read on every tick, so changing it mid-fade without calling SwitchLight
		// reverses the fade from the current colours.
		if (GameGUI.isNight)
		{
			this.directionalLight.color = new Color(this.directionalLight.color.r - this.directionalR, this.directionalLight.color.g - this.directionalG, this.directionalLight.color.b - this.directionalB);
			// The ambient colour is read back from RenderSettings on each tick, so anything else
			// that writes it during a fade carries into the next step.
			RenderSettings.ambientLight = new Color(RenderSettings.ambientLight.r - this.ambientR, RenderSettings.ambientLight.g - this.ambientG, RenderSettings.ambientLight.b - this.ambientB);
		}
		else
		{
			this.directionalLight.color = new Color(this.directionalLight.color.r + this.directionalR, this.directionalLight.color.g + this.directionalG, this.directionalLight.color.b + this.directionalB);
			RenderSettings.ambientLight = new Color(RenderSettings.ambientLight.r + this.ambientR, RenderSettings.ambientLight.g + this.ambientG, RenderSettings.ambientLight.b + this.ambientB);
		}
		this.switchLightCount++;
		// After 46 steps of 1/50, the colours are not exactly at their targets, so they are
		// snapped to the exact day or night values and the repeat is stopped.
		if (this.switchLightCount > 45)
		{
			// Fading to night, 46 steps leave the ambient at about 0.757 - 46 × 0.0151 = 0.061
			// before it snaps down to 0.031. Fading to day, it reaches about 0.728 before snapping
			// up to 0.757, and the directional light is at 92% of its colour.
			if (GameGUI.isNight)
			{
				this.directionalLight.color = new Color(0f, 0f, 0f);
				// The light is switched off only here, at the end of a night fade, so it stays
				// active while it dims.
				this.directionalLight.gameObject.SetActive(false);
				RenderSettings.ambientLight = new Color(0.03137255f, 0.03137255f, 0.03137255f);
				this.switchLightCount = 0;
			}
			else
			{
				this.directionalLight.color = GameGUI.getDirectionalLightColor();
				this.directionalLight.gameObject.SetActive(true);
				RenderSettings.ambientLight = new Color(0.75686276f, 0.75686276f, 0.75686276f);
				this.switchLightCount = 0;
			}
			base.CancelInvoke("SwitchLightGradient");
		}
	}

	/// <summary>
	/// The water moves only while a game is playing and stops climbing once its y reaches 26. It
	/// can overshoot by up to one moveIncrement.
	/// </summary>
	private void WaterRising()
	{
		// Ticks keep firing while gamePlaying is false but do nothing, so the water resumes from
		// its current height when play continues.
		if (!GameGUI.gamePlaying)
		{
			return;
		}
		if (this.water.transform.position.y < 26f)
		{
			this.water.transform.position = new Vector3(this.water.transform.position.x, this.water.transform.position.y + this.waterMoveIncrement, this.water.transform.position.z);
		}
	}

	/// <summary>
	/// Returns the water surface height, which is the object's y plus 19.6. It returns -100 when
	/// the level has no water, so height comparisons treat everything as above water.
	/// </summary>
	public float getWaterPositionY()
	{
		if (GameGUI.hasWater)
		{
			// A water object at y = 5 reports a surface at 24.6.
			return this.water.transform.position.y + 19.6f;
		}
		return -100f;
	}

	public GameObject getWater()
	{
		return this.water;
	}

	/// <summary>
	/// Steam achievement ids are 0-based while callers pass 1-based numbers: 1 becomes "ACH_000"
	/// and 12 becomes "ACH_011". On other builds this only logs.
	/// </summary>
	public void awardAchievement(int achievement)
	{
		Debug.Log("Unlock Achievement: " + achievement);
		if (GamePlay.otherversion == OtherVersion.Steam)
		{
			// Passing 0 gives "ACH_-001", because the custom "000" format keeps the minus sign.
			achievement--;
			string achievementId = "ACH_" + achievement.ToString("000");
			Debug.Log("Steam: Try and Unlock Achievement: " + achievementId);
			// When the Steam manager is not initialised, only the try message is logged and
			// nothing is unlocked.
			if (SteamManager.Initialized)
			{
				if (Steamworks.SteamUserStats.SetAchievement(achievementId))
				{
					Debug.Log("Steam: Unlocked Achievement: " + achievementId);
				}
				else
				{
					Debug.Log("Steam: Unable to Unlock Achievement: " + achievementId);
				}
			}
		}
	}

	/// <summary>
	/// Registers a native callback that finds a scene object by name and sends it the command as a
	/// message. Nothing happens if no object has that name.
	/// </summary>
	public void createDelegate()
	{
		achievements.ConnectCallback(delegate(IntPtr objectName, IntPtr commandName, IntPtr commandData)
		{
			// The pointers are read as strings in the platform's default character set for
			// PtrToStringAuto.
			string targetName = Marshal.PtrToStringAuto(objectName);
			string command = Marshal.PtrToStringAuto(commandName);
			string data = Marshal.PtrToStringAuto(commandData);
			// GameObject.Find returns only active objects, so an inactive or misspelt target is
			// skipped without any message.
			GameObject gameObject = GameObject.Find(targetName);
			if (gameObject != null)
			{
				// SendMessage calls every method with this name on the object's scripts, without
				// an argument; with the default options Unity logs an error if no script has one.
				gameObject.SendMessage(command);
			}
		});
	}

	public void unlockAchievement(string ac)
	{
	}

	public void ShowAds()
	{
	}
}
