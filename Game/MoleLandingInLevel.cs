/*
 * Plays a menu intro: Awake hides the menu camera and every menu element, and Update watches this
 * object fall. Once it drops below height 5.5, it switches to Anim_Grooving_001, and a second
 * later ShowMenu reveals the elements, picks the initially selected UI button, turns the camera
 * back on and starts the title effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoleLandingInLevel : MonoBehaviour {

	public GameObject menuCamera;
	public EffectManager m_leveltitle_effect;
	public GameObject[] diamonds;
	public GameObject[] buttons;
	public GameObject[] otherButtons;
	public GameObject[] joystickImages;


	bool flying;
	public UnityEngine.UI.Button button1;

	void Awake () {

		menuCamera.SetActive (false);

		// diamonds must be assigned in the inspector; the other three arrays may be null.
		if(diamonds.Length > 0){
			for(int i = 0; i < diamonds.Length; i++){
				diamonds[i].SetActive(false);
			}
		}

		if(buttons != null){
			if(buttons.Length > 0){
				for(int i = 0; i < buttons.Length; i++){
					buttons[i].SetActive(false);
				}
			}
		}

		if(otherButtons != null){
			if(otherButtons.Length > 0){
				for(int i = 0; i < otherButtons.Length; i++){
					otherButtons[i].SetActive(false);
				}
			}
		}

		if(joystickImages != null){
			if(joystickImages.Length > 0){
				for(int i = 0; i < joystickImages.Length; i++){
					joystickImages[i].SetActive(false);
				}
			}
		}

		

		flying = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(flying){
			// flying is cleared here, so the animation switch and the delayed ShowMenu happen only
			// once.
			if(gameObject.transform.position.y < 5.5f)
			{
				gameObject.GetComponent<Animation>().CrossFade("Anim_Grooving_001");
				gameObject.GetComponent<Animation>()["Anim_Grooving_001"].speed = 0.8f;
				flying = false;
				Invoke("ShowMenu",1);
			}
		}
	
	}
	
	void ShowMenu (){
		gameObject.GetComponent<Animation>()["Anim_Grooving_001"].speed = 0.8f;

		// The HdAll version shows only the first ten diamonds and buttons, so those arrays need at
		// least ten entries, and it skips index 0 of otherButtons and joystickImages.
		if(GamePlay.version == Version.HdAll)
		{
			if(diamonds.Length > 0){
				for(int i = 0; i < 10; i++){
					diamonds[i].SetActive(true);
				}
			}
			if(buttons != null){
				if(buttons.Length > 0){
					for(int i = 0; i < 10; i++){
						buttons[i].SetActive(true);
					}
				}
			}
			
			if(otherButtons != null){
				if(otherButtons.Length > 1){
					for(int i = 1; i < otherButtons.Length; i++){
						// Any element whose name contains Home stays hidden.
						if(otherButtons[i].gameObject.name.IndexOf("Home") == -1){
							otherButtons[i].SetActive(true);
						}
					}
				}
			}
			// Joystick images appear only when GameGUI reports a joystick.
			if(GameGUI.hasJoystick()){
				if(joystickImages != null){
					if(joystickImages.Length > 1){
						for(int i = 1; i < joystickImages.Length; i++){
							joystickImages[i].SetActive(true);
						}
					}
				}
			}
		}
		else {
			if(diamonds.Length > 0){
				for(int i = 0; i < diamonds.Length; i++){
					diamonds[i].SetActive(true);
				}
			}
			if(buttons != null){
				if(buttons.Length > 0){
					for(int i = 0; i < buttons.Length; i++){
						buttons[i].SetActive(true);
					}
				}
			}

			if(otherButtons != null){
				if(otherButtons.Length > 0){
					for(int i = 0; i < otherButtons.Length; i++){
						if(otherButtons[i].gameObject.name.IndexOf("Home") == -1){
							otherButtons[i].SetActive(true);
						}
					}
				}
			}
			if(GameGUI.hasJoystick()){
				if(joystickImages != null){
					if(joystickImages.Length > 0){
						for(int i = 0; i < joystickImages.Length; i++){
							joystickImages[i].SetActive(true);
						}
					}
				}
			}
		}
		
		if(button1){
			// Prefers the button numbered one above the last played world, so world 2 selects
			// "Button (3)". With no world recorded, or no such object, it falls back to button1.
			if(CSubLevels.lastPlayedWorld > 0 && GameObject.Find ("Button ("+(CSubLevels.lastPlayedWorld + 1)+")") != null){
				GameObject eventSystem = GameObject.Find("EventSystem");
				// Clearing the selection first makes the next call register as a fresh selection.
				eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
				eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(GameObject.Find ("Button ("+(CSubLevels.lastPlayedWorld + 1)+")"));
			}else{
				GameObject eventSystem = GameObject.Find("EventSystem");
				eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
				eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(button1.gameObject);
			}
		}

		menuCamera.SetActive (true);

		LevelManager.showGUI = true;
		m_leveltitle_effect.PlayAnimation (.1f);
	}
	
}
