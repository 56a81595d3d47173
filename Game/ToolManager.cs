/*
 * Runs the in-game gadget tools, namely headlamp, eagle-eye camera, grabbing and dynamite aiming,
 * from keyboard, gamepad, mouse and touch input, keeping the CGadgets buttons in step with each
 * tool's state. Owned tools are read from GameGUI at Start; Update syncs button states, routes key
 * presses to the processXButton methods and moves an aiming crosshair, while OnGUI lays out the
 * right-hand column and a drowning countdown and draws the crosshair. Detonation starts from a
 * touch, click or Grab press in aim mode, passes the screen point to PlayerMove and restores the
 * camera offset saved when aiming began.
 */
using UnityEngine;

public class ToolManager : MonoBehaviour {

	public Texture2D[]	buttonTextures;
	public Texture2D[]	keyMapTextures;
	public Texture2D[]	joystickMapTextures;
	
	private Rect[]	toolButtonRects;
	private Rect[]	mapImageRects;
	
	public GUISkin guiskin;

	public CameraFollow	cameraFollow;
	public PlayerMove	playerMove;
	public GameObject	miko;
	
	public GameObject	centerObject;
	
	private bool	hasLight;
	private bool	hasEagleEye;
	private bool	hasGrabbing;
	private bool	hasExploding;
	
	/// <summary>
	/// Set while the camera frames centerObject; the two fields after it hold the follow settings
	/// restored on turning it off.
	/// </summary>
	private bool	eagleEyeActivated;
	private Vector3	saveTargetOffset;
	private float	saveFollowSpeed;
	
	private bool	grabbingActivated;

	/// <summary>
	/// explodingActivated means aim mode is on; exploding means a charge has been set off, which
	/// blocks further aiming until clearExplode resets it.
	/// </summary>
	private bool	explodingActivated;
	private Vector3	saveExplodeOffset;
	private bool	exploding;

	private int		toolOn;
	
	// Crosshair
	public Texture2D 	CrossHairTexture;
	private Vector2 	CenterScreen;
	/// <summary>
	/// Crosshair position in screen pixels with the origin at the bottom-left, as
	/// Input.mousePosition uses.
	/// </summary>
	private float 		chAxeX;
	private float 		chAxeY;
	private int			crossHairSize = 64;
	private int 		chSize_Half = (64 / 2);
	private bool		CrossHairFlag = true;

	void Start () {
		toolButtonRects = new Rect[4];
		mapImageRects = new Rect[4];
		
		hasLight = GameGUI.hasLight;
		hasEagleEye = GameGUI.hasEagleEye;
		hasGrabbing = GameGUI.hasGrabbing;
		hasExploding = GameGUI.hasExploding;
		
		if(hasLight){
			CGadgets.Instance.HeadLamp_Flag = true;
		}
		
		if(hasEagleEye){
			CGadgets.Instance.EagleEye_Flag = true;
		}
		
		if(hasGrabbing){
			CGadgets.Instance.Grab_Flag = true;
		}
		
		// Dynamite only counts as a tool while at least one stick remains.
		if(hasExploding && GameGUI.dynamite > 0){
			CGadgets.Instance.Explode_Flag = true;
		}
		
		//Set Crosshair
		CenterScreen.x = Screen.width/2;
		CenterScreen.y = Screen.height/2;
		chAxeX = CenterScreen.x;
		chAxeY = CenterScreen.y;
		
		CGadgets.Instance.ShowButtons();
	}
	
	
	void Update () {
		if(!GameGUI.gamePlaying || GameGUI.gamePaused){
			return;
		}
	
		// Follows the dynamite count each frame, calling ShowButtons only when the flag actually
		// changes.
		if(hasExploding && GameGUI.dynamite > 0){
			//make sure toggle is on
			if(!CGadgets.Instance.Explode_Flag){
				CGadgets.Instance.Explode_Flag = true;
				CGadgets.Instance.ShowButtons();
			}
		}
		else{
			//turn toggle off
			if(CGadgets.Instance.Explode_Flag){
				CGadgets.Instance.Explode_Flag = false;
				CGadgets.Instance.ShowButtons();
			}
		}
		//check buttons
		if(explodingActivated){
			if(CGadgets.Instance.ExplodeBtn_isOn)
			{
				CGadgets.Instance.Toggle_ExplodeButton(false);
				CGadgets.Instance.ExplodeBtn_isOn = false;
			}
		}
		else{
			if(!CGadgets.Instance.ExplodeBtn_isOn)
			{
				CGadgets.Instance.Toggle_ExplodeButton(true);
				CGadgets.Instance.ExplodeBtn_isOn = true;
			}
		}
		if(GameGUI.lightOn){
			if(CGadgets.Instance.HeadLampBtn_isOn)
			{
				CGadgets.Instance.Toggle_HeadlampButton(false);
				CGadgets.Instance.HeadLampBtn_isOn = false;
			}
		}
		else{
			if(!CGadgets.Instance.HeadLampBtn_isOn)
			{
				CGadgets.Instance.Toggle_HeadlampButton(true);
				CGadgets.Instance.HeadLampBtn_isOn = true;
			}
		}
		if(eagleEyeActivated){
			if(CGadgets.Instance.EagleEyeBtn_isOn)
			{
				CGadgets.Instance.Toggle_EagleEyeButton(false);
				CGadgets.Instance.EagleEyeBtn_isOn = false;
			}
		}
		else{
			if(!CGadgets.Instance.EagleEyeBtn_isOn)
			{
				CGadgets.Instance.Toggle_EagleEyeButton(true);
				CGadgets.Instance.EagleEyeBtn_isOn = true;
			}
		}
		if(grabbingActivated){
			if(CGadgets.Instance.GrabBtn_isOn)
			{
				CGadgets.Instance.Toggle_GrabButton(false);
				CGadgets.Instance.GrabBtn_isOn = false;
			}
		}
		else{
			if(!CGadgets.Instance.GrabBtn_isOn)
			{
				CGadgets.Instance.Toggle_GrabButton(true);
				CGadgets.Instance.GrabBtn_isOn = true;
			}
		}
		
		//switch for keyboard tool manager control
		if(Input.GetButtonDown("Headlamp") && hasLight && CGadgets.Instance.ExplodeBtn_isOn){ //light
			processLightButton();
		}
		
		if(Input.GetButtonDown("EagleEye") && hasEagleEye && CGadgets.Instance.ExplodeBtn_isOn){ //eagle eye
			processEagleEyeButton();
		}
		
		if(Input.GetButtonDown("Grab") && hasGrabbing && CGadgets.Instance.ExplodeBtn_isOn){ //grabbing
			processGrabbingButton();
		}
		
		// Sticky Stick Fix :
		if(explodingActivated && Input.GetButtonDown("Grab")){
			HandleTouch(10, new Vector3( chAxeX , chAxeY ), TouchPhase.Began);
		}
		
		// A press enters or leaves aim mode; once a charge is set off, the next press cancels it
		// through PlayerMove.
		if(Input.GetButtonDown("BlowStuffUp") && !exploding && GameGUI.dynamite > 0){
			if(hasExploding){//exploding
				processExplodeButton();
			}
		}
		else if(Input.GetButtonDown("BlowStuffUp") && exploding && hasExploding){//exploding
			playerMove.CancelExplode();
		}
		
		foreach (Touch touch in Input.touches) {		
			HandleTouch(touch.fingerId, touch.position, touch.phase);
		}		
		
 		// Simulate touch events from mouse events
        if (Input.touchCount==0) {                        
            if ( Input.GetMouseButtonDown(0) ) {
				HandleTouch(10, Input.mousePosition, TouchPhase.Began);
            }
            if ( Input.GetMouseButton(0) ) {
				HandleTouch(10, Input.mousePosition, TouchPhase.Moved);
            }
            if ( Input.GetMouseButtonUp(0) ) {
				HandleTouch(10, Input.mousePosition, TouchPhase.Ended);
            }
        }		
		
		if(explodingActivated && CrossHairFlag){
			// Any mouse motion snaps the crosshair to the pointer; otherwise the right stick moves
			// it, past a 0.1 dead zone, by the axis size plus 350 pixels per second, so axis 0.5
			// at 0.016 s gives 0.5 + 5.6 = 6.1 pixels, with y inverted.
			if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0){
				chAxeX = Input.mousePosition.x;
				chAxeY = Input.mousePosition.y;
			}else{
				float speed = 350.0f;
				if(Input.GetAxis("RJoystick X") < -0.1 ){									// Joystick controls the bomb when it's drop.
					chAxeX -= Mathf.Abs(Input.GetAxis("RJoystick X")) + speed * Time.deltaTime;
				}else if(Input.GetAxis("RJoystick X") > 0.1 ){
					chAxeX += Input.GetAxis("RJoystick X") + speed * Time.deltaTime;
				}
				
				if(Input.GetAxis("RJoystick Y") < -0.1 ){
					chAxeY += Mathf.Abs(Input.GetAxis("RJoystick Y")) + speed * Time.deltaTime;
				}else if(Input.GetAxis("RJoystick Y") > 0.1 ){
					chAxeY -= Input.GetAxis("RJoystick Y") + speed * Time.deltaTime;
				}				
			}
		}
	}
	
	private void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase) {
		switch(touchPhase) {
			case TouchPhase.Began:
				// Only a began touch acts, and only in aim mode before a charge is set off.
				if(isExploding() && !exploding){
					float buttonSize = Screen.height / 6f;
					// Taps inside this strip near the bottom-right corner are not taken as
					// targets; on a 1080 pixel screen buttonSize is 180 and the strip is 288 by 90
					// pixels, starting 324 pixels from the right edge.
					Rect keyRect = new Rect(Screen.width - buttonSize * 1.8f, Screen.height - Screen.height / 9f - buttonSize / 2, buttonSize * 1.6f, buttonSize / 2);
					if(!keyRect.Contains(touchPosition)){
						cameraFollow.targetOffset = saveExplodeOffset;
						playerMove.ExplodeStuff( touchPosition );
						exploding = true;
						resetCrossHair();
					}
				}
				break;
			
			case TouchPhase.Moved:
				break;				
			case TouchPhase.Ended:
				break;				
		}
	}
	/// <summary>
	/// Recenters the crosshair and hides it until aim mode is next entered.
	/// </summary>
	private void resetCrossHair () {
		CenterScreen.x = Screen.width/2;
		CenterScreen.y = Screen.height/2;
		chAxeX = CenterScreen.x;
		chAxeY = CenterScreen.y;
		
		CrossHairFlag = false;
	}
	
	/// <summary>
	/// Each owned tool takes the slot equal to the number of owned tools before it in the order
	/// light, eagle eye, grabbing, dynamite, and -1 means not owned; with only eagle eye and
	/// grabbing owned they take slots 0 and 1.
	/// </summary>
	private int lightToolNumber(){
		if(hasLight){
			return 0;
		}
		return -1;
	}
	private int eagleEyeToolNumber(){
		if(hasEagleEye){
			int remainingTools = 0;
			if(hasLight) remainingTools++;
			return remainingTools;		
		}		
		return -1;
	}
	private int grabbingToolNumber(){
		if(hasGrabbing){
			int remainingTools = 0;
			if(hasLight) remainingTools++;
			if(hasEagleEye) remainingTools++;
			return remainingTools;
		}
		return -1;
	}
	private int explodeToolNumber(){
		if(hasExploding && GameGUI.dynamite > 0){
			int remainingTools = 0;
			if(hasLight) remainingTools++;
			if(hasEagleEye) remainingTools++;
			if(hasGrabbing) remainingTools++;
			return remainingTools;
		}
		return -1;
	}
	
	public void clearGrabbing(){
		grabbingActivated = false;
	}
	public bool isExploding(){
		return explodingActivated;
	}
	/// <summary>
	/// Restores the camera offset saved when aiming began and leaves both the aim and explosion
	/// states.
	/// </summary>
	public void clearExplode(){
		cameraFollow.targetOffset = saveExplodeOffset;
		explodingActivated = false;
		exploding = false;
	}
	
	private int toolCount(){
		int totalTools = 0;
		if(hasLight) totalTools++;
		if(hasEagleEye) totalTools++;
		if(hasGrabbing) totalTools++;
		if(hasExploding && GameGUI.dynamite > 0) totalTools++;
		return totalTools;
	}
	
	private bool anyToolIsActivated(){
		if(hasGrabbing && grabbingActivated)
			return true;
		if(hasExploding && explodingActivated)
			return true;
		return false;
	}
	
	//joystick and buttons on right corner of the screen
	
	void OnGUI () {
		// During this animation nothing is drawn and the gadget menu keeps its current state.
		if(UIBlackHole.animating){
			return;
		}
		if(GameGUI.gamePlaying && !GameGUI.gamePaused){
			//screen split buttons
			GUI.depth = -3;
			GUI.skin = guiskin;
			GUIStyle style = GUI.skin.GetStyle("textbutton");
			style.fontSize = (int)(Screen.height / 35.0f);
			// Buttons are squares one seventh of the screen height, stacked from one ninth down;
			// at 1080 pixels each is about 154 and the first starts at y 120, with map icons a
			// third that size to their left.
			float buttonSize = Screen.height / 7f;

			toolButtonRects[0] = new Rect(Screen.width - buttonSize * 1.1f, Screen.height / 9f, buttonSize * 1.0f, buttonSize * 1.0f);
			toolButtonRects[1] = new Rect(Screen.width - buttonSize * 1.1f, Screen.height / 9f + buttonSize * 1.0f, buttonSize * 1.0f, buttonSize * 1.0f);
			toolButtonRects[2] = new Rect(Screen.width - buttonSize * 1.1f, Screen.height / 9f + buttonSize * 2.0f, buttonSize * 1.0f, buttonSize * 1.0f);
			toolButtonRects[3] = new Rect(Screen.width - buttonSize * 1.1f, Screen.height / 9f + buttonSize * 3.0f, buttonSize * 1.0f, buttonSize * 1.0f);
			
			mapImageRects[0] = new Rect(Screen.width - buttonSize * 1.5f, Screen.height / 9f + buttonSize / 3.0f, buttonSize / 3.0f, buttonSize / 3.0f);
			mapImageRects[1] = new Rect(Screen.width - buttonSize * 1.5f, Screen.height / 9f + buttonSize * 1.0f + buttonSize / 3.0f, buttonSize / 3.0f, buttonSize / 3.0f);
			mapImageRects[2] = new Rect(Screen.width - buttonSize * 1.5f, Screen.height / 9f + buttonSize * 2.0f + buttonSize / 3.0f, buttonSize / 3.0f, buttonSize / 3.0f);
			mapImageRects[3] = new Rect(Screen.width - buttonSize * 1.5f, Screen.height / 9f + buttonSize * 3.0f + buttonSize / 3.0f, buttonSize / 3.0f, buttonSize / 3.0f);
			
			if(lightToolNumber() != -1){
				processLight(toolButtonRects[lightToolNumber()], mapImageRects[lightToolNumber()]);
			}
			if(eagleEyeToolNumber() != -1){
				processEagleEye(toolButtonRects[eagleEyeToolNumber()], mapImageRects[eagleEyeToolNumber()]);
			}
			if(grabbingToolNumber() != -1){
				processGrabbing(toolButtonRects[grabbingToolNumber()], mapImageRects[grabbingToolNumber()]);
			}
			if(explodeToolNumber() != -1 && GameGUI.dynamite > 0){
				processExplode(toolButtonRects[explodeToolNumber()], mapImageRects[explodeToolNumber()]);
			}
			
			//drowning time : sticky stick fix
			if(GameGUI.drowningTime > 0.1f){
				GUIStyle drowningStyle = GUI.skin.GetStyle("drowning");
				drowningStyle.fontSize = (int)(Screen.height / 12.0f);
				Rect drowningRect = new Rect(Screen.width - buttonSize * 1.8f, Screen.height - buttonSize * 1.0f, buttonSize * 1.6f, buttonSize * 1.0f);
				
				float timeLeft = 7 - GameGUI.drowningTime;
				
				if(timeLeft < 0f){
					timeLeft = 0f;
				}
				
				GUI.Label (drowningRect, timeLeft.ToString("F2"), drowningStyle);
			}	
		}
		// When not playing, the else branch shows the menu and the check below hides it again in
		// the same call, so it ends hidden whenever play is stopped or paused.
		if(GameGUI.gamePlaying && GameGUI.gamePaused){
			CGadgets.Instance.HideGadgetsMenu();
		}
		else{
			CGadgets.Instance.ShowGadgetsMenu();
		}
		
		if(!GameGUI.gamePlaying){
			CGadgets.Instance.HideGadgetsMenu();
		}

		//Show Crosshair
		if(explodingActivated && CrossHairFlag){
			//Draw CrossHair
			GUI.DrawTexture(new Rect((chAxeX-chSize_Half), (-chAxeY + Screen.height - chSize_Half), crossHairSize, crossHairSize), CrossHairTexture);
		}
	}
	private void processLight(Rect buttonRect, Rect mapRect){

	}

	public void processLightButton(){
		GameGUI.changedHeadlamp = true;
		
		if(GameGUI.lightOn){
			playerMove.LightOff();
		}
		else{
			playerMove.LightOn();
		}
	}
	private void processEagleEye(Rect buttonRect, Rect mapRect){
	}
	public void processEagleEyeButton(){
		// A second press restores the target, offset and speed saved on the first.
		if(eagleEyeActivated){
			cameraFollow.target = miko.transform;
			cameraFollow.targetOffset = saveTargetOffset;
			cameraFollow.followSpeed = saveFollowSpeed;
			eagleEyeActivated = false;
		}else{
			float aspectRatio = (float)Screen.width / (float)Screen.height;
			saveTargetOffset = cameraFollow.targetOffset;
			saveFollowSpeed = cameraFollow.followSpeed;
			cameraFollow.target = centerObject.transform;
			// Pulls the camera back by the larger of the column count and 1.8 times the row count,
			// halved and scaled by 2.15 over the aspect ratio: at 16:9 with 10 columns and 8 rows,
			// int(14.4) = 14 beats 10, so z is -(2.15 / 1.778) * 7, about -8.46.
			cameraFollow.targetOffset = new Vector3(0, -1, -((2.15f / aspectRatio)*(Mathf.Max(GameGUI.maxColumns, (int)((float)GameGUI.maxRows * 1.8f)) / 2f)));
			cameraFollow.followSpeed = 2.0f;
			eagleEyeActivated = true;
		}
	}
	private void processGrabbing(Rect buttonRect, Rect mapRect){
	}
	public void processGrabbingButton(){
		if(grabbingActivated){
			playerMove.DropItem();
			grabbingActivated = false;
		}else{
			playerMove.GrabItem();
			grabbingActivated = true;
		}
	}
	private void processExplode(Rect buttonRect, Rect mapRect){
	}
	public void processExplodeButton(){
		// No change with no dynamite or while a charge is set off.
		if(GameGUI.dynamite < 1){
			return;
		}
		if(exploding){
			return;
		}
		if(explodingActivated){
			cameraFollow.targetOffset = saveExplodeOffset;
			explodingActivated = false;
		}
		else{
			explodingActivated = true;
			// The crosshair starts at the point PlayerMove exposes, and the camera offset is saved
			// before the move to (0, 0.5, -3) so HandleTouch, clearExplode or a second press can
			// restore it.
			smartSetCrossHair();
			CrossHairFlag = true;
			
			saveExplodeOffset = cameraFollow.targetOffset;
			cameraFollow.targetOffset = new Vector3(0, 0.5f, -3);
		}
	}
	
	
	/// <summary>
	/// Draws the texture, then an empty styled button over the same rect, returning whether it was
	/// clicked.
	/// </summary>
	private bool GUIButtonTexture2D(Rect r, Texture2D t, string style){
		GUI.DrawTexture( r, t);
		return GUI.Button(r, string.Empty, style);
	}
	
	private void smartSetCrossHair(){
		chAxeX = playerMove.showCrossHair.x;
		chAxeY = playerMove.showCrossHair.y;
	}
}
