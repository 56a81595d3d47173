using UnityEngine;

public class LoadLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		// Any key press moves to the Loading scene, which then loads GameGUI.loadScene.
		if(Input.anyKeyDown){
			Application.LoadLevel("Loading");
		}
	}
}
