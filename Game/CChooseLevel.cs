/*
 * Runs the chapter-select buttons, which appear two seconds after Start. Home, Next and Previous
 * can be pressed on screen or with joystick buttons 7, 5 and 4, and Cancel also goes home. Each
 * handler runs at most once. It hides the buttons, clears LevelManager.showGUI and loads a scene
 * through TransitionManager. Next and Previous change GameGUI.globalChapter and save it as the
 * Chapter preference first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CChooseLevel : MonoBehaviour
{
	public GameObject HomeButton;
	public GameObject NextButton;
	public GameObject PreviousButton;
	public GameObject JButton_RB;
	public GameObject JButton_LB;

	private bool wasPressedHome = false;
	private bool wasPressedNext = false;
	private bool wasPressedPrevious = false;

	void Start()
	{
		Invoke("ShowButtons", 2.0f);
	}

	void Update ()
	{
		// check for back btn pressed
		if (Input.GetButtonDown("Cancel"))
		{
			HomeButton_Pressed();
		}

		// A joystick shortcut only works when its on-screen button is assigned.
		if (NextButton != null)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton5))
			{
				NextButton_Pressed();
			}
		}
		if (PreviousButton != null)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton4))
			{
				PreviousButton_Pressed();
			}
		}
		if (HomeButton != null)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				HomeButton_Pressed();
			}
		}
	}

	public void HideButtons()
	{
		HomeButton.SetActive(false);

		if (NextButton != null)
		{
			NextButton.SetActive(false);
		}
		if (PreviousButton != null)
		{
			PreviousButton.SetActive(false);
		}

		// The joystick hint buttons are only toggled when a joystick is present.
		if (GameGUI.hasJoystick() && JButton_RB != null)
		{
			JButton_RB.SetActive(false);
		}
		if (GameGUI.hasJoystick() && JButton_LB != null)
		{
			JButton_LB.SetActive(false);
		}
	}

	public void ShowButtons()
	{
		HomeButton.SetActive(true);

		if (NextButton != null)
		{
			NextButton.SetActive(true);
		}
		if (PreviousButton != null)
		{
			PreviousButton.SetActive(true);
		}

		if (GameGUI.hasJoystick() && JButton_RB != null)
		{
			JButton_RB.SetActive(true);
		}
		if (GameGUI.hasJoystick() && JButton_LB != null)
		{
			JButton_LB.SetActive(true);
		}
		}

	public void HomeButton_Pressed()
	{
		// These flags stop repeat presses, such as a double tap, from starting a second scene
		// load.
		if (wasPressedHome) 
		{
			return;
		}
		HideButtons();
		wasPressedHome = true;
		LevelManager.showGUI = false;
		SoundEffect.Play(Sound.Tap);

		TransitionManager.instance.LoadScene("MainMenu", true);
	}

	public void NextButton_Pressed()
	{
		if (wasPressedNext) 
		{
			return;
		}
		HideButtons();
		wasPressedNext = true;

		LevelManager.showGUI = false;
		GameGUI.globalChapter++;
		PlayerPrefs.SetInt("Chapter", GameGUI.globalChapter);
		PlayerPrefs.Save();
		SoundEffect.Play(Sound.Tap);

		// Scene names are one above the zero-based chapter. For example, chapter 0 becomes 1, is
		// saved, and ChooseLevel2 loads.
		TransitionManager.Instance.LoadScene("ChooseLevel" + (GameGUI.globalChapter + 1), true);
	}

	public void PreviousButton_Pressed()
	{
		if (wasPressedPrevious) 
		{
			return;
		}
		HideButtons();
		wasPressedPrevious = true;

		LevelManager.showGUI = false;
		GameGUI.globalChapter--;
		PlayerPrefs.SetInt("Chapter", GameGUI.globalChapter);
		PlayerPrefs.Save();
		SoundEffect.Play(Sound.Tap);
		
		// For example, chapter 1 becomes 0 and ChooseLevel1 loads.
		TransitionManager.Instance.LoadScene("ChooseLevel" + (GameGUI.globalChapter + 1), true);
	}
}
