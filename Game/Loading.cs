/*
 * Starts the asynchronous load of GameGUI.loadScene and draws its smoothed progress as a bar under
 * a label.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	public GUISkin Skin;
	private float mProgress = 0;
	
	// Use this for initialization
	void Start () {
		SingletonLoadLevelAsync.GetInstance().LoadLevelAsync(GameGUI.loadScene);
	}
	
	// Update is called once per frame
	void Update () {
		mProgress = SingletonLoadLevelAsync.GetInstance().FullSmoothProgress;
	}
	
	void OnGUI()
	{
		GUI.skin = Skin;
		
		// A zero-size thumb means the scrollbar's value, from 0 to 1, shows how far loading has
		// got.
		GUI.HorizontalScrollbar(new Rect( Screen.width/2 - 250, Screen.height / 1.5f - 22.5f, 500, 45), 0, mProgress, 0.0f, 1.0f);
		GUI.Label(new Rect(Screen.width/2 - 250, Screen.height / 1.5f - 70, 500, 45), "Loading……");
	}
}
