/*
 * Hides itself on consoles or past chapter index 4 and holds a fixed screen x on the left. On a
 * completed click it advances and saves the global chapter, then loads that chapter's selection
 * scene.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour {
	public Camera menuCamera;
	private bool wasClicked;
	int lastScreenWidth = -1;
	
	public void Awake() {
		if (GamePlay.isConsole || GameGUI.globalChapter > 4) {
			gameObject.SetActive(false);
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Renderer>().GetComponent<Collider>().enabled = false;
		}
	}
	
	public void Start() {

		Vector3 pos = menuCamera.WorldToScreenPoint(gameObject.transform.position);
		// x comes from the screen height: at height 1100 it is 100 * 2.5 = 250 pixels from the
		// left, while y and depth are kept.
		Vector3 worldPos = menuCamera.ScreenToWorldPoint(new Vector3((Screen.height/11.0f)*2.5f, pos.y, pos.z));
		lastScreenWidth = Screen.width;
		gameObject.transform.position = worldPos;
		}
	
	public void Update() {
		// Repositions only when the width changes, even though x is derived from the height.
		if (Screen.width != lastScreenWidth) {
			Vector3 pos = menuCamera.WorldToScreenPoint(gameObject.transform.position);
			Vector3 worldPos = menuCamera.ScreenToWorldPoint(new Vector3((Screen.height/11.0f)*2.5f, pos.y, pos.z));
			lastScreenWidth = Screen.width;
			gameObject.transform.position = worldPos;
		}
	}
	
	public void OnMouseDown() {
		wasClicked = true;
		
		Activate ();
	}
	
	public void OnMouseUp() {
		// Acts only for a press that began here and did not leave the object.
		if(wasClicked){
			if(menuCamera){
				menuCamera.gameObject.SetActive(false);
			}
			wasClicked = false;
			LevelManager.showGUI = false;
			GameGUI.globalChapter = GameGUI.globalChapter + 1;
			PlayerPrefs.SetInt("Chapter", GameGUI.globalChapter);
			PlayerPrefs.Save();
			SoundEffect.Play(Sound.whoosh);
			TransitionManager.Instance.LoadScene ("ChooseLevel" + (GameGUI.globalChapter + 1));
		}
	}
	
	public void OnMouseEnter() {
		if(wasClicked){
			Activate ();
		}
	}
	
	public void OnMouseExit() {
		wasClicked = false;
		Deactivate ();
	}
	
	public void Activate() {
	}
	
	public void Deactivate() {
	}
}
