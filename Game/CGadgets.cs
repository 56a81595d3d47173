/*
 * Keeps a single gadget bar whose four gadget buttons, each paired with an image, are shown or
 * hidden from the public *_Flag fields and then packed into four fixed slot rectangles.
 * ShowButtons drives layout: it sets visibility, clears the slot-occupancy flags and calls
 * SortButtons, which hands each enabled gadget to AddToSlot in the order head lamp, eagle eye,
 * grab, explode. The Toggle_* methods swap a button between its on and off sprite sets. The
 * explode toggle also shows or hides the other three gadgets. Start switches the gadget images to
 * joystick icons when a joystick is reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGadgets : MonoBehaviour {
	
	public bool HeadLampBtn_isOn = true;
	public bool EagleEyeBtn_isOn = true;
	public bool ExplodeBtn_isOn = true;
	public bool GrabBtn_isOn = true;
	
	/// <summary>
	/// Each gadget has an image object and a button object that are shown, hidden and moved
	/// together.
	/// </summary>
	public GameObject ImageHeadLamp;
	public GameObject ButtonHeadLamp;
	public GameObject ImageGrab;
	public GameObject ButtonGrab;
	public GameObject ImageEagleEye;
	public GameObject ButtonEagleEye;
	public GameObject ImageExplode;
	public GameObject ButtonExplode;
	
	/// <summary>
	/// Slot placeholders whose RectTransform anchors are the target positions copied onto gadgets;
	/// slot 1 is filled first.
	/// </summary>
	public GameObject Slot_Image_01;
	public GameObject Slot_Button_01;
	public GameObject Slot_Image_02;
	public GameObject Slot_Button_02;
	public GameObject Slot_Image_03;
	public GameObject Slot_Button_03;
	public GameObject Slot_Image_04;
	public GameObject Slot_Button_04;
	
	/// <summary>
	/// Per-gadget sprite sets: the plain sprite goes on the button's Image, and the highlighted and
	/// pressed ones go into its SpriteState. The Toggle_* methods pick the On or Off set.
	/// </summary>
	public Sprite spriteHeadLamp_On;
	public Sprite spriteHeadLamp_On_Highlighted;
	public Sprite spriteHeadLamp_On_Pressed;
	public Sprite spriteHeadLamp_Off;
	public Sprite spriteHeadLamp_Off_Highlighted;
	public Sprite spriteHeadLamp_Off_Pressed;
	
	public Sprite spriteEagleEye_On;
	public Sprite spriteEagleEye_On_Highlighted;
	public Sprite spriteEagleEye_On_Pressed;
	public Sprite spriteEagleEye_Off;
	public Sprite spriteEagleEye_Off_Highlighted;
	public Sprite spriteEagleEye_Off_Pressed;
	
	public Sprite spriteExplode_On;
	public Sprite spriteExplode_On_Highlighted;
	public Sprite spriteExplode_On_Pressed;
	public Sprite spriteExplode_Off;
	public Sprite spriteExplode_Off_Highlighted;
	public Sprite spriteExplode_Off_Pressed;
	
	public Sprite spriteGrab_On;
	public Sprite spriteGrab_On_Highlighted;
	public Sprite spriteGrab_On_Pressed;
	public Sprite spriteGrab_Off;
	public Sprite spriteGrab_Off_Highlighted;
	public Sprite spriteGrab_Off_Pressed;
	
	public Sprite spriteHeadLamp_Keyboard;
	public Sprite spriteHeadLamp_Joystick;
	public Sprite spriteHeadLamp_Sony;
	
	public Sprite spriteGrab_Keyboard;
	public Sprite spriteGrab_Joystick;
	public Sprite spriteGrab_Sony;
	
	public Sprite spriteEagleEye_Keyboard;
	public Sprite spriteEagleEye_Joystick;
	public Sprite spriteEagleEye_Sony;
	
	public Sprite spriteExplode_Keyboard;
	public Sprite spriteExplode_Joystick;
	public Sprite spriteExplode_Sony;
	
	/// <summary>
	/// Backing field for Instance, set by the first instance's Awake.
	/// </summary>
	static CGadgets _instance;
	private bool flag = true;
	/// <summary>
	/// Which gadgets are available; read by ShowButtons, SortButtons and Toggle_ExplodeButton and
	/// not assigned anywhere in this class.
	/// </summary>
	public bool HeadLamp_Flag = false;
	public bool Grab_Flag = false;
	public bool EagleEye_Flag = false;
	public bool Explode_Flag = false;
	
	public static CGadgets Instance{
		
		
		get{
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps the first instance as the singleton. A later duplicate removes only its own component
	/// with Destroy(this), so its GameObject stays in the scene.
	/// </summary>
	private void Awake () { //initialiased component
		
		if (_instance != null && _instance != this) {
			Destroy(this);
			return;
		} else {
			_instance = this;
		}
	}
	
	void Start () { //used for initialisation
		
		// When GameGUI.hasJoystick() is true, the gadget images get joystick sprites. Otherwise
		// they keep the sprite the scene gave them.
		if(GameGUI.hasJoystick())
		{
			ImageHeadLamp.GetComponent<Image>().sprite = spriteHeadLamp_Joystick; 
			ImageGrab.GetComponent<Image>().sprite = spriteGrab_Joystick; 
			ImageEagleEye.GetComponent<Image>().sprite = spriteEagleEye_Joystick; 
			ImageExplode.GetComponent<Image>().sprite = spriteExplode_Joystick; 
		}
	}
	
	void MoveLeftConsole(GameObject go) {
		Vector2 minValue = go.GetComponent<RectTransform>().anchorMin;
		Vector2 maxValue = go.GetComponent<RectTransform>().anchorMax;
		
		minValue.x -= 0.025f;
		minValue.y -= 0.02f;
		maxValue.x -= 0.025f;
		maxValue.y -= 0.02f;
		
		go.GetComponent<RectTransform>().anchorMin = minValue;
		go.GetComponent<RectTransform>().anchorMax = maxValue;
		
		go.GetComponent<RectTransform>().offsetMin = new Vector2 (0.0f, 0.0f);
		go.GetComponent<RectTransform>().offsetMax = new Vector2 (0.0f, 0.0f);
	}
	
	void Update () { //used for continuous updates
		
	}
	
	/// <summary>
	/// Re-applies visibility from the four flags, then re-packs the visible gadgets. The slot flags
	/// must be cleared before SortButtons, because it only fills a slot whose flag is still false.
	/// Without the reset, slots used by an earlier call would stay taken and gadgets would keep
	/// stale positions.
	/// </summary>
	public void ShowButtons() {
		
		if(HeadLamp_Flag)
		{
			ImageHeadLamp.SetActive(true);
			ButtonHeadLamp.SetActive(true);
		}
		else
		{
			ImageHeadLamp.SetActive(false);
			ButtonHeadLamp.SetActive(false);
		}
		
		if(EagleEye_Flag)
		{
			ImageEagleEye.SetActive(true);
			ButtonEagleEye.SetActive(true);
		}
		else
		{
			ImageEagleEye.SetActive(false);
			ButtonEagleEye.SetActive(false);
		}
		
		if(Grab_Flag)
		{
			ImageGrab.SetActive(true);
			ButtonGrab.SetActive(true);
		}
		else
		{
			ImageGrab.SetActive(false);
			ButtonGrab.SetActive(false);
		}
		
		if(Explode_Flag)
		{
			ImageExplode.SetActive(true);
			ButtonExplode.SetActive(true);
		}
		else
		{
			ImageExplode.SetActive(false);
			ButtonExplode.SetActive(false);
		}
		
		flag_Slot_01 = false;
		flag_Slot_02 = false;
		flag_Slot_03 = false;
		flag_Slot_04 = false;
		
		SortButtons();
	}
	
	/// <summary>
	/// Slot occupancy for the current layout pass; a slot's flag is true once a gadget has been
	/// placed there.
	/// </summary>
	private bool flag_Slot_01 = false;
	private bool flag_Slot_02 = false;
	private bool flag_Slot_03 = false;
	private bool flag_Slot_04 = false;
	
	/// <summary>
	/// Packs enabled gadgets into the lowest free slot in the fixed order head lamp, eagle eye,
	/// grab, explode. The n-th gadget can reach at most slot n, which is enough after the reset in
	/// ShowButtons because only n-1 gadgets come before it. Example: with only EagleEye_Flag and
	/// Explode_Flag set, eagle eye takes slot 1 and explode takes slot 2. Disabled gadgets are not
	/// moved and keep their last position while hidden.
	/// </summary>
	public void SortButtons() {
		
		if(HeadLamp_Flag)
		{
			if(flag_Slot_01 == false)
			{
				AddToSlot(ButtonHeadLamp, ImageHeadLamp, 1);
				flag_Slot_01 = true;
			}
		}
		
		if(EagleEye_Flag)
		{
			if(flag_Slot_01 == false)
			{
				AddToSlot(ButtonEagleEye, ImageEagleEye, 1);
				flag_Slot_01 = true;
			}
			else if(flag_Slot_02 == false)
			{
				AddToSlot(ButtonEagleEye, ImageEagleEye, 2);
				flag_Slot_02 = true;
			}
		}
		
		if(Grab_Flag)
		{
			if(flag_Slot_01 == false)
			{
				AddToSlot(ButtonGrab, ImageGrab, 1);
				flag_Slot_01 = true;
			}
			else if(flag_Slot_02 == false)
			{
				AddToSlot(ButtonGrab, ImageGrab, 2);
				flag_Slot_02 = true;
			}
			else if(flag_Slot_03 == false)
			{
				AddToSlot(ButtonGrab, ImageGrab, 3);
				flag_Slot_03 = true;
			}
		}
		
		if(Explode_Flag)
		{
			if(flag_Slot_01 == false)
			{
				AddToSlot(ButtonExplode, ImageExplode, 1);
				flag_Slot_01 = true;
			}
			else if(flag_Slot_02 == false)
			{
				AddToSlot(ButtonExplode, ImageExplode, 2);
				flag_Slot_02 = true;
			}
			else if(flag_Slot_03 == false)
			{
				AddToSlot(ButtonExplode, ImageExplode, 3);
				flag_Slot_03 = true;
			}
			else if(flag_Slot_04 == false)
			{
				AddToSlot(ButtonExplode, ImageExplode, 4);
				flag_Slot_04 = true;
			}
		}
		
	}
	
	/// <summary>
	/// Moves a gadget's button and image onto a slot by copying the slot's anchorMin and anchorMax
	/// and zeroing the offsets, so each rectangle exactly fills its slot's anchor area. nSlot must
	/// be 1 to 4; any other value logs an error and leaves the gadget where it is. Pivot, rotation
	/// and scale are not copied.
	/// </summary>
	void AddToSlot(GameObject btnItem, GameObject imgItem, int nSlot) {
		GameObject slot_Img = null;
		GameObject slot_Btn = null;
		
		switch(nSlot)
		{
			case 1:
				slot_Img = Slot_Image_01;
				slot_Btn = Slot_Button_01;
				break;
			
			case 2:
				slot_Img = Slot_Image_02;
				slot_Btn = Slot_Button_02;
				break;
			
			case 3:
				slot_Img = Slot_Image_03;
				slot_Btn = Slot_Button_03;
				break;
			
			case 4:
				slot_Img = Slot_Image_04;
				slot_Btn = Slot_Button_04;
				break;
			
			default:
				Debug.Log("ERROR, SLOT DOES NOT EXIST!");
				break;
		}
		
		// Also skips the move when either placeholder for the slot is unassigned.
		if(slot_Img != null && slot_Btn != null)
		{
			imgItem.GetComponent<RectTransform>().anchorMin = slot_Img.GetComponent<RectTransform>().anchorMin;
			imgItem.GetComponent<RectTransform>().anchorMax = slot_Img.GetComponent<RectTransform>().anchorMax;
			imgItem.GetComponent<RectTransform>().offsetMin = new Vector2 (0.0f, 0.0f);
			imgItem.GetComponent<RectTransform>().offsetMax = new Vector2 (0.0f, 0.0f);
			
			btnItem.GetComponent<RectTransform>().anchorMin = slot_Btn.GetComponent<RectTransform>().anchorMin;
			btnItem.GetComponent<RectTransform>().anchorMax = slot_Btn.GetComponent<RectTransform>().anchorMax;
			btnItem.GetComponent<RectTransform>().offsetMin = new Vector2 (0.0f, 0.0f);
			btnItem.GetComponent<RectTransform>().offsetMax = new Vector2 (0.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// Sets the explode button's On or Off sprite set. Turning it on restores the other three
	/// gadgets' visibility from their flags; turning it off hides those three regardless of their
	/// flags. The explode button's own visibility is not changed, and no re-layout happens.
	/// </summary>
	public void Toggle_ExplodeButton(bool state) {
		
		if(state)
		{
			ButtonExplode.GetComponent<Image>().sprite = spriteExplode_On;
			// A fresh SpriteState replaces the whole struct, so its other sprites are left unset.
			// The highlighted and pressed sprites only show while the Button's transition is
			// sprite swap.
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteExplode_On_Highlighted;
			st.pressedSprite = spriteExplode_On_Pressed;
			ButtonExplode.GetComponent<UnityEngine.UI.Button>().spriteState = st;
			
			if(HeadLamp_Flag)
			{
				ImageHeadLamp.SetActive(true);
				ButtonHeadLamp.SetActive(true);
			}
			else
			{
				ImageHeadLamp.SetActive(false);
				ButtonHeadLamp.SetActive(false);
			}
			
			if(EagleEye_Flag)
			{
				ImageEagleEye.SetActive(true);
				ButtonEagleEye.SetActive(true);
			}
			else
			{
				ImageEagleEye.SetActive(false);
				ButtonEagleEye.SetActive(false);
			}
			
			if(Grab_Flag)
			{
				ImageGrab.SetActive(true);
				ButtonGrab.SetActive(true);
			}
			else
			{
				ImageGrab.SetActive(false);
				ButtonGrab.SetActive(false);
			}
		}
		else
		{
			ButtonExplode.GetComponent<Image>().sprite = spriteExplode_Off;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteExplode_Off_Highlighted;
			st.pressedSprite = spriteExplode_Off_Pressed;
			ButtonExplode.GetComponent<UnityEngine.UI.Button>().spriteState = st;
			
			ImageHeadLamp.SetActive(false);
			ButtonHeadLamp.SetActive(false);
			ImageEagleEye.SetActive(false);
			ButtonEagleEye.SetActive(false);
			ImageGrab.SetActive(false);
			ButtonGrab.SetActive(false);
		}
	}
	
	/// <summary>
	/// Swaps only the head-lamp button's sprite set and leaves visibility and layout alone. The
	/// eagle-eye and grab toggles below follow the same pattern.
	/// </summary>
	public void Toggle_HeadlampButton(bool state) {
		
		if(state)
		{
			ButtonHeadLamp.GetComponent<Image>().sprite = spriteHeadLamp_On;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteHeadLamp_On_Highlighted;
			st.pressedSprite = spriteHeadLamp_On_Pressed;
			ButtonHeadLamp.GetComponent<UnityEngine.UI.Button>().spriteState = st;
		}
		else
		{
			ButtonHeadLamp.GetComponent<Image>().sprite = spriteHeadLamp_Off;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteHeadLamp_Off_Highlighted;
			st.pressedSprite = spriteHeadLamp_Off_Pressed;
			ButtonHeadLamp.GetComponent<UnityEngine.UI.Button>().spriteState = st;
		}
		
	}
	public void Toggle_EagleEyeButton(bool state) {
		
		if(state)
		{
			ButtonEagleEye.GetComponent<Image>().sprite = spriteEagleEye_On;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteEagleEye_On_Highlighted;
			st.pressedSprite = spriteEagleEye_On_Pressed;
			ButtonEagleEye.GetComponent<UnityEngine.UI.Button>().spriteState = st;
		}
		else
		{
			ButtonEagleEye.GetComponent<Image>().sprite = spriteEagleEye_Off;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteEagleEye_Off_Highlighted;
			st.pressedSprite = spriteEagleEye_Off_Pressed;
			ButtonEagleEye.GetComponent<UnityEngine.UI.Button>().spriteState = st;
		}
		
	}
	public void Toggle_GrabButton(bool state) {
		
		if(state)
		{
			ButtonGrab.GetComponent<Image>().sprite = spriteGrab_On;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteGrab_On_Highlighted;
			st.pressedSprite = spriteGrab_On_Pressed;
			ButtonGrab.GetComponent<UnityEngine.UI.Button>().spriteState = st;
		}
		else
		{
			ButtonGrab.GetComponent<Image>().sprite = spriteGrab_Off;
			SpriteState st = new SpriteState();
			st.highlightedSprite = spriteGrab_Off_Highlighted;
			st.pressedSprite = spriteGrab_Off_Pressed;
			ButtonGrab.GetComponent<UnityEngine.UI.Button>().spriteState = st;
		}
	}
	
	/// <summary>
	/// Deactivating this GameObject hides the whole menu and its children. Instance still refers to
	/// this component while it is inactive.
	/// </summary>
	public void HideGadgetsMenu() {
		this.gameObject.SetActive(false);
	}
	public void ShowGadgetsMenu() {
		this.gameObject.SetActive(true);
	}
	
	private void Replacement() {
		ImageGrab.GetComponent<RectTransform>().anchorMin = ImageHeadLamp.GetComponent<RectTransform>().anchorMin;
		ImageGrab.GetComponent<RectTransform>().anchorMax = ImageHeadLamp.GetComponent<RectTransform>().anchorMax;
		ImageGrab.GetComponent<RectTransform>().offsetMin = new Vector2 (0.0f, 0.0f);
		ImageGrab.GetComponent<RectTransform>().offsetMax = new Vector2 (0.0f, 0.0f);
	}	
}
