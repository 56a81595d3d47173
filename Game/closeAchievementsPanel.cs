/*
 * Returns to the MainMenu scene through TransitionManager on the Cancel input or when the close
 * handler is called.
 */
using UnityEngine;

public class closeAchievementsPanel : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		if(Input.GetButtonDown("Cancel")){
			TransitionManager.instance.LoadScene("MainMenu",true);
		}
	}
	
	public void CloseButton_Pressed(){
		TransitionManager.Instance.LoadScene("MainMenu",true);
	}
}
