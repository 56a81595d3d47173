/*
 * Shows and handles the end-of-level menu with Next, Replay and Back buttons. A static instance
 * gives other code access, and a second copy removes its own component in Awake. ShowButtons turns
 * on the buttons and sets controller focus. Each press handler restores the time scale, ends play,
 * hides the buttons, sets the music volume and loads a scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CFinalMenu : MonoBehaviour
{
	public static CFinalMenu _instance;
	public GameObject NextButton;
	public GameObject ReplayButton;
	public GameObject BackButton;

	private bool isFinalMenu_visible;

	public static CFinalMenu Instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake ()
	{
		if (_instance != null && _instance != this) 
		{
			// Destroy(this) removes only this component, not its GameObject.
			Destroy (this);
			return;
		}
		_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		isFinalMenu_visible = false;
	}

	void Update ()
	{

	}

	public void ShowButtons()
	{
		// isFinalMenu_visible is reset only in Start, so later calls in the same scene do nothing.
		if (!isFinalMenu_visible)
		{
			isFinalMenu_visible = true;
			if (NextButton != null) 			{ 
				NextButton.SetActive(true);
			}
			if (ReplayButton != null) 				{
				ReplayButton.SetActive(true); 
			}
			if (BackButton != null) 				{
				BackButton.SetActive(true);
			}
			// Because && binds tighter than ||, this runs for the free version at level 9 and for
			// level 39 in any version. Next is hidden there, and Replay and Back become a
			// two-button row.
			if (GamePlay.version == Version.Free && GameGUI.globalLevel == 9 || GameGUI.globalLevel == 39)
			{
				if (NextButton != null && ReplayButton != null && BackButton != null)
				{
					NextButton.SetActive(false);
					GameObject eventSystem = GameObject.Find("EventSystem");
					eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
					eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(ReplayButton);

					// With explicit navigation, both left and right move between Replay and Back
					// and skip the hidden Next.
					Navigation replayNavigation = new Navigation();
					replayNavigation.mode = Navigation.Mode.Explicit;
					replayNavigation.selectOnLeft = BackButton.GetComponent<Selectable>();
					replayNavigation.selectOnRight = BackButton.GetComponent<Selectable>();
					ReplayButton.GetComponent<UnityEngine.UI.Button>().navigation = replayNavigation;

					Navigation backNavigation = new Navigation();
					backNavigation.mode = Navigation.Mode.Explicit;
					backNavigation.selectOnLeft = ReplayButton.GetComponent<Selectable>();
					backNavigation.selectOnRight = ReplayButton.GetComponent<Selectable>();
					BackButton.GetComponent<UnityEngine.UI.Button>().navigation = backNavigation;

					// The two buttons are placed 40 units on either side of the centre.
					BackButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-40.0f, -241.0f);
					ReplayButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(40.0f, -241.0f);
				}
			}
			else
			{
				GameObject eventSystem = GameObject.Find("EventSystem");
				eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
				// In every other case, controller focus starts on Next.
				eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(NextButton);
			}
		}
	}

	public void HideButtons()
	{
		NextButton.SetActive(false);
		ReplayButton.SetActive(false);
		BackButton.SetActive(false);
	}

	public void NextButton_Pressed()
	{
		// Normal time is restored before leaving, so the next scene does not keep a changed time
		// scale.
		Time.timeScale = 1f;
		GameGUI.gamePlaying = false;
		GameGUI.showFinalButtons = false;
		HideButtons();

		if (!MusicEffect.isMute)
		{
			MusicEffect.Instance._audio.volume = 0.3f;
		}

		SoundEffect.Play(Sound.Claps);
		GameGUI.globalLevel++;
		// Chapter 2 saves its level under CourseOn2, and every other chapter saves under CourseOn.
		if (GameGUI.globalChapter == 2)
		{
			PlayerPrefs.SetInt("CourseOn2", GameGUI.globalLevel);
		}
		else
		{
			PlayerPrefs.SetInt("CourseOn", GameGUI.globalLevel);
		}
		PlayerPrefs.Save();

		TransitionManager.instance.LoadScene("GameScene", true);

	}

	public void ReplayButton_Pressed()
	{
		Time.timeScale = 1f;
		GameGUI.gamePlaying = false;
		GameGUI.showFinalButtons = false;
		HideButtons();

		if (!MusicEffect.isMute)
		{
			MusicEffect.Instance._audio.volume = 0.3f;
		}

		SoundEffect.Play(Sound.Claps);

		TransitionManager.instance.LoadScene("GameScene", true);
	}

	public void BackButton_Pressed()
	{
		Time.timeScale = 1f;
		GameGUI.gamePlaying = false;
		GameGUI.showFinalButtons = false;
		HideButtons();

		if (!MusicEffect.isMute)
		{
			MusicEffect.Instance._audio.volume = 0.3f;
		}

		SoundEffect.Play(Sound.Back);
		MusicEffect.Play(Music.ChooseLevel);
		// Returns to the chapter-select scene for the current chapter, so chapter 0 loads
		// ChooseLevel1.
		TransitionManager.instance.LoadScene("ChooseLevel" + (GameGUI.globalChapter + 1), true);
	}
}
