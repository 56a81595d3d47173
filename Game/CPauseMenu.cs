/*
 * Toggles a pause overlay on the Cancel input by flipping isPaused and setting the animator's
 * ShowPauseMenu bool. Time scale changes only through PauseGame and UnPauseGame, not through this
 * toggle.
 */
using UnityEngine;

public class CPauseMenu : MonoBehaviour {
	public Animator pmAnimator;
	private bool isPaused = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Copied at the start of the frame, so a Cancel press reaches GameGUI.gamePaused one frame
		// later.
		GameGUI.gamePaused  = isPaused;
		
		if (Input.GetButtonDown("Cancel"))
		{
			SoundEffect.Play(Sound.UI_BUTTON_CLICK);
			if (!isPaused)
			{
				isPaused = true;
				Debug.Log("SHOW PAUSE MENU");
				pmAnimator.SetBool("ShowPauseMenu",isPaused);
			}
			else
			{
				isPaused = false;
				Debug.Log("HIDE PAUSE MENU");
				pmAnimator.SetBool("ShowPauseMenu",isPaused);
			}
		}
	}
	
	public void PauseGame()
	{
		Time.timeScale = 0.0f; //Freeze the game
	}
	
	public void UnPauseGame()
	{
		Time.timeScale = 1.0f; //UnFreeze the game
	}
	
	public void PauseButton_Pressed()
	{
	}
	
	public void BackButton_Pressed()
	{
	}
	
	public void ReplayButton_Pressed()
	{
	}
	
	public void MusicButton_Pressed()
	{
		
	}
}
