/*
 * Hides itself on consoles or past chapter index 4, keeps itself pinned near the right screen
 * edge, and on a completed click advances and saves the global chapter and then loads the next
 * chapter-selection scene.
 */
using UnityEngine;

public class LevelGroupButton : MonoBehaviour {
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
		// Keeps the screen height and depth but moves x to 1/19 of the width from the right edge;
		// at width 1900, x becomes 1800.
		Vector3 worldPos = menuCamera.ScreenToWorldPoint(new Vector3(Screen.width - (Screen.width/19f), pos.y, pos.z));
		lastScreenWidth = Screen.width;
		gameObject.transform.position = worldPos;
	}
	
	public void Update() {
		if (Screen.width != lastScreenWidth) {
			Vector3 pos = menuCamera.WorldToScreenPoint(gameObject.transform.position);
			Vector3 worldPos = menuCamera.ScreenToWorldPoint(new Vector3(Screen.width - (Screen.width/19f), pos.y, pos.z));
			lastScreenWidth = Screen.width;
			gameObject.transform.position = worldPos;
		}
	}
	
	public void OnMouseDown() {
		wasClicked = true;
		
		Activate ();
	}
	
	public void OnMouseUp() {
		// A release acts only if the press began on this button and the pointer never left it,
		// because OnMouseExit clears the flag.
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
