/*
 * Fills a level-select screen for the current chapter, which holds 40 sublevels shown as two pages
 * of 20. Start picks the opening page from the last played level, then reads saved stars and
 * scores from comma-separated PlayerPrefs strings. It takes the chapter's 40-entry slice of each
 * and pads with zeros up to 40. FillSubLevelsData splits the lists into page halves, and
 * FillSubLevelButtons writes level numbers, scores and star sprites into the button arrays.
 * NextPageButton_Pressed flips the page and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CSubLevels : MonoBehaviour {
	
	public Text[] Buttons_Numbers;
	public Text[] Buttons_Scores;
	public Image[] Buttons_Stars;
	public Sprite Stars0, Stars1, Stars2, Stars3;
	
	public UnityEngine.UI.Button button1;
	
	public GameObject NextPageButton;
	public Text NextPageText;
	
	/// <summary>
	/// Static, so the chosen page outlives this component across scene loads; only ActivePage
	/// values 1 and 2 are assigned.
	/// </summary>
	public static int activePage;
	
	private enum ActivePage {
		One = 1,
		Two = 2
	};
	
	private enum Worlds {
		One   = 0,
		Two   = 1,
		Tree  = 2,
		Four  = 3,
		Five  = 4,
		Six   = 5
	};
	
	
	public List<int> starNumbers = new List<int>();
	public List<int> scoreNumbers = new List<int>();
	
	private string pageOne = "1 - 20";
	private string pageTwo = "21 - 40";
	
	private List<int> PageOneData_Star = new List<int>();
	private List<int> PageTwoData_Star = new List<int>();
	private List<int> PageOneData_Score = new List<int>();
	private List<int> PageTwoData_Score = new List<int>();
	
	public static int lastPlayedWorld = 0;
	
	void Start () {
		GameGUI.instructionsShown.Clear();
		// A chapter of -1 falls back to chapter 0, level 0.
		if (GameGUI.globalChapter == -1) {
			GameGUI.globalChapter = 0;
			GameGUI.globalLevel = 0;
		}

		// Saved per chapter under keys such as LastPlayedWorld0, defaulting to 0, which opens page
		// one.
		lastPlayedWorld = PlayerPrefs.GetInt("LastPlayedWorld" + GameGUI.globalChapter, 0);
		
		// Values above 19 select page two. For example, 25 becomes 5 on page two.
		if (PlayerPrefs.GetInt("LastPlayedWorld" + GameGUI.globalChapter, 0) > 19) {
			lastPlayedWorld = lastPlayedWorld - 20;
			activePage = (int)ActivePage.Two;
		}
		else {
			activePage = (int)ActivePage.One;
		}

		// Demo builds always open on page one.
		if( GamePlay.version == Version.Demo ) {
			activePage = (int)ActivePage.One;
		}
		
		// The page-switch label names the other page.
		NextPageText.text = (activePage == (int)ActivePage.One) ? pageTwo : pageOne;
		
		string savedVersion = PlayerPrefs.GetString("Current_Version");
		string currentVersion = GamePlay.version + "" + GamePlay.versionNumber;
		
		// When the stored version differs from version plus versionNumber, saved unlocks, stars
		// and scores are wiped and SoundOn is set to 0. The two lists then keep their Inspector
		// values before padding.
		if(savedVersion != currentVersion) {
			PlayerPrefs.SetString("Current_Version", currentVersion);
			PlayerPrefs.SetString("Sublevel_Unlocked", string.Empty);
			PlayerPrefs.SetString("Star_Numbers", string.Empty);
			PlayerPrefs.SetString("Score_Numbers", string.Empty);
			PlayerPrefs.SetInt("SoundOn", 0);
			
			PlayerPrefs.Save();
		}
		else {
			string accumulatedLevelsData = PlayerPrefs.GetString("Star_Numbers");
			
			if(accumulatedLevelsData != string.Empty) {
				// RemoveEmptyEntries drops empty fields, so an empty field shifts every later
				// index. The string must hold at least (chapter + 1) * 40 integers; chapter 2, for
				// example, reads indices 80 to 119.
				string[] singleIntStrings = accumulatedLevelsData.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				starNumbers.Clear();
				
				int range_Start = 0, range_End = 0;
				
				range_Start = (GameGUI.globalChapter * 40);
				range_End = range_Start + 39;
				for(int i = range_Start; i <= range_End; i++) {
					int stars = int.Parse(singleIntStrings[i]);
					starNumbers.Add(stars);
				}
			}
			
			string accumulatedScoresData = PlayerPrefs.GetString("Score_Numbers");
			
			if(accumulatedScoresData != string.Empty) {
				string[] singleIntStrings = accumulatedScoresData.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				scoreNumbers.Clear();
				
				int range_Start = 0, range_End = 0;
				
				range_Start = (GameGUI.globalChapter * 40);
				range_End = range_Start + 39;
				for(int i = range_Start; i <= range_End; i++) {
					int score = int.Parse(singleIntStrings[i]);
					scoreNumbers.Add(score);
				}
			}
		}
		
		// Padding gives both pages 20 values even when saved data is missing or was wiped.
		while( starNumbers.Count < 40) {
			starNumbers.Add(0);
		}
		
		while( scoreNumbers.Count < 40) {
			scoreNumbers.Add(0);
		}
		
		FillSubLevelsData();
	}
	
	void Update () {
		// JoystickButton3 is a shortcut for the page button and goes through the same debounce.
		if (Input.GetKeyDown (KeyCode.JoystickButton3)) {
			NextPageButton_Pressed ();
		}
	}
	
	void FillSubLevelsData () {
		int counter = 0;
		foreach( int star in starNumbers ) {
			if(counter < 20) {
				PageOneData_Star.Add(star);
			}
			else {
				PageTwoData_Star.Add(star);
			}
			counter++;
		}
		
		counter = 0;
		foreach( int scoreNo in scoreNumbers ) {
			if(counter < 20) {
				PageOneData_Score.Add(scoreNo);
			}
			else {
				PageTwoData_Score.Add(scoreNo);
			}
			counter++;
		}

		FillSubLevelButtons();
	}
	
	void FillSubLevelButtons () {
		NextPageText.text = (activePage == (int)ActivePage.One) ? pageTwo : pageOne;
		
		// Labels run upward from 1 or 21, one per entry in Buttons_Numbers.
		int levelNumber = (activePage == (int)ActivePage.One) ? 1 : 21;
		foreach( Text btn in Buttons_Numbers )
		{
			btn.text = levelNumber.ToString();
			levelNumber ++;
		}
		
		if(activePage == (int)ActivePage.One)
		{
			// Buttons_Scores and Buttons_Stars need at least as many entries as the page list,
			// which is 20 after padding. Star values outside 0 to 3 leave the button's current
			// sprite unchanged.
			int counter = 0;
			foreach( int score in PageOneData_Score )
			{
				Buttons_Scores[counter].text = score.ToString();
				counter ++;
			}
			
			counter = 0;
			foreach( int star in PageOneData_Star )
			{
				if(star == 0)
					Buttons_Stars[counter].sprite = Stars0;
				else if(star == 1)
					Buttons_Stars[counter].sprite = Stars1;
				else if(star == 2)
					Buttons_Stars[counter].sprite = Stars2;
				else if(star == 3)
					Buttons_Stars[counter].sprite = Stars3;
				
				counter ++;
			}
		}
		else if(activePage == (int)ActivePage.Two)
		{
			int counter = 0;
			foreach( int score in PageTwoData_Score )
			{
				Buttons_Scores[counter].text = score.ToString();
				counter ++;
			}
			
			counter = 0;
			foreach( int star in PageTwoData_Star )
			{
				if(star == 0)
					Buttons_Stars[counter].sprite = Stars0;
				else if(star == 1)
					Buttons_Stars[counter].sprite = Stars1;
				else if(star == 2)
					Buttons_Stars[counter].sprite = Stars2;
				else if(star == 3)
					Buttons_Stars[counter].sprite = Stars3;
				
				counter ++;
			}
		}
	}

	/// <summary>
	/// Debounce flag: NextPageButton_Pressed sets it, and ActivateNPButton clears it 0.8 seconds
	/// later through Invoke, which counts scaled time.
	/// </summary>
	bool wasPressed_npb = false;
	
	void ActivateNPButton() {
		wasPressed_npb = false;
	}
	
	public void NextPageButton_Pressed() {
		if(wasPressed_npb) {
			return;
		}
		else {
			wasPressed_npb = true;
		}
		
		Invoke("ActivateNPButton", 0.8f);
		
		activePage = (activePage == (int)ActivePage.One) ? (int)ActivePage.Two : (int)ActivePage.One;
		FillSubLevelButtons();

		// Selection is cleared before button1 is selected, so the change is sent even if button1
		// was already selected. The scene object must be named EventSystem.
		if (button1) {
			GameObject eventSystem = GameObject.Find("EventSystem");
			eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
			eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(button1.gameObject);
		}
	}

	public void SelectCanvasTrigger () {
	}
}
