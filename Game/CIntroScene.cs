/*
 * Singleton for the intro screen. ShowIntroButton reveals the continue button, plus a joystick
 * image when a joystick is reported. IntroButton_Pressed restores the time scale and loads the
 * current chapter's level-select scene.
 */
using UnityEngine;

public class CIntroScene : MonoBehaviour {
	public static CIntroScene _instance; //singleton
	
	public GameObject IntroButton;
	public GameObject JBImage;
	bool ibWasPressed = false;
	bool buttonShown = false;
	
	public static CIntroScene Instance {
		get {
			return _instance;
		}
	}
	
	void Awake () { //initialiased component
		
		if (_instance != null && _instance != this) {
			Destroy(this);
			return;
		} else {
			_instance = this;
		}
	}
	
	void Start () { //used for initialisation
	}
	
	void Update () { //used for continuous updates
	}
	
	public void ShowIntroButton() {
		buttonShown = true;
		IntroButton.SetActive(true);
		if(GameGUI.hasJoystick())
		{
			JBImage.SetActive(true);
		}
	}
	
	/// <summary>
	/// The ibWasPressed guard makes the scene load happen only once. For example, globalChapter 0
	/// loads "ChooseLevel1".
	/// </summary>
	public void IntroButton_Pressed() {
		if(ibWasPressed) {
			return;
		}
		else {
			ibWasPressed = true;
		}
		
		Time.timeScale = 1.0f;
		GameGUI.gamePlaying = false;
		
		SoundEffect.Play(Sound.UI_WARNING);
		MusicEffect.Play(Music.MAIN_THEME);
		MusicEffect.Play(Music.MENU_CHOOSE_LEVEL);
		TransitionManager.instance.LoadScene("ChooseLevel"+(GameGUI.globalChapter+1),true);
	}
	
}
