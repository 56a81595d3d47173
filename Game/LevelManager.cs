/*
 * Runs the level-select screen for one chapter. It restores per-level star counts and best scores
 * from comma-separated PlayerPrefs strings, then draws pages of 5 by 4 level cells with their
 * numbers, scores and three star icons. Each chapter owns 40 save slots in two halves of 20, and a
 * button switches levelsScreenOn between them, so a cell's slot is chapter * 40 + cell index +
 * half * 20. A changed build clears the saved unlock and star strings; otherwise the saved lists
 * are loaded. Either way they are padded to 240 entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	private const int DEFAULT_SCREEN_HEIGHT = 800;
	private const int DEFAULT_SCREEN_HEIGHT_IPAD3 = 1536;
	public GUISkin skin;
	private GUIStyle levelNumberStyle;
	private GUIStyle levelScoreStyle;
	public Texture2D[] lockedIcons;
	public Texture2D[] starIcons;
	private float heightRatio;
	public static bool showGUI = false;
	public static int maxLevel = 4;
	/// <summary>
	/// Level count per chapter; RecalcButtons copies its length into maxLevel.
	/// </summary>
	public static int[] maxSubLevels = {20, 20, 20, 20, 20, 20};
	private int numberItemPerRow = 5;
	private int numberRowPerPage = 4;
	private int numberSubLevelItems = 280;
	/// <summary>
	/// Stars and best score per save slot, kept static and padded to 240 slots in Start.
	/// </summary>
	public static List <int> starNumbers = new List <int> ();
	public static List <int> scoreNumbers = new List <int> ();
	private float lastScreenWidth;
	public static int clickedLevel;
	/// <summary>
	/// 0 shows levels 1-20 of the chapter, 1 shows 21-40.
	/// </summary>
	public static int levelsScreenOn = 0;
	private int direct;
	private float nextLeft = -9999;
	public Texture previousButtonBg;
	public Texture nextButtonBg;
	public Texture2D[] pageIcons;
	private float subLevelButtonWidth;
	private float currentSubLevelLeft;
	private float startSubLevelLeft;
	
	private List<int> tmpUnlockedSubLevel = new List<int>();
	
	private int numberSubLevelPages;
	private int currentSubLevelPage;
	
	void Awake ()
	{
		// Resets world gravity; with no chapter chosen yet it picks chapter 0 and starts loading
		// the startGame scene.
		Physics.gravity = new Vector3 (0, -10, 0);
		showGUI = false;
		if (GameGUI.globalChapter == -1) {
			GameGUI.globalChapter = 0;
			GameGUI.globalLevel = 0;
			Application.LoadLevelAsync ("startGame");
		}
	}
	
	void RecalcButtons ()
	{
		maxLevel = maxSubLevels.Length;
	}
	
	void Start ()
	{
		GameGUI.instructionsShown.Clear ();
		if (GameGUI.globalChapter == -1) {
			GameGUI.globalChapter = 0;
			GameGUI.globalLevel = 0;
		}
		// A last-played level index above 19 is in the second half, so the screen opens on 21-40.
		if (PlayerPrefs.GetInt ("LastPlayedWorld" + GameGUI.globalChapter, 0) > 19) {
			levelsScreenOn = 1;
		} else {
			levelsScreenOn = 0;
		}
		if (GamePlay.version == Version.Free) {
			maxSubLevels = new int[] { 7, 7, 7, 7 };
		}
		
		var prefsVersion = PlayerPrefs.GetString ("Current_Version");
		// For example, the full build numbered 1.0.2 stores full1.0.2; any mismatch wipes the
		// unlock and star strings and sets SoundOn to 0.
		var currentVersion = GamePlay.version.ToString () + GamePlay.versionNumber;
		if (prefsVersion != currentVersion) {
			PlayerPrefs.SetString ("Current_Version", currentVersion);
			PlayerPrefs.SetString ("Sublevel_Unlocked", string.Empty);
			PlayerPrefs.SetString ("Star_Numbers", string.Empty);
			PlayerPrefs.SetInt ("SoundOn", 0);
			PlayerPrefs.Save ();
		} else {
			// Cargo el número de estrellas por cada nivel...
			string savedList = PlayerPrefs.GetString ("Star_Numbers");
			// Si el mapa existe...
			if (savedList != string.Empty) {
				// RemoveEmptyEntries skips stray commas; int.Parse throws on any non-numeric
				// entry.
				string[] entries = savedList.Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				starNumbers.Clear ();
				for (int i = 0; i < entries.Length; i++) {
					starNumbers.Add (int.Parse (entries [i]));
				}
			}
			savedList = PlayerPrefs.GetString ("Score_Numbers");
			// Si el mapa existe...
			if (savedList != string.Empty) {
				string[] entries = savedList.Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				scoreNumbers.Clear ();
				for (int i = 0; i < entries.Length; i++) {
					scoreNumbers.Add (int.Parse (entries [i]));
				}
			}
		}
		// Padding guarantees 240 slots, six chapters of 40, even on a fresh or wiped save.
		while (starNumbers.Count < 240) {
			starNumbers.Add (0);
		}
		while (scoreNumbers.Count < 240) {
			scoreNumbers.Add (0);
		}
		RecalcButtons ();
		clickedLevel = GameGUI.globalChapter;
		LoadSubLevel (clickedLevel);
	}
	
	void OnGUI ()
	{
		GUI.skin = skin;
		SetHeightRatioNormal ();
		levelNumberStyle = GUI.skin.GetStyle ("levelNumber");
		levelScoreStyle = GUI.skin.GetStyle ("score");
		if (showGUI) {
			DrawSubLevelButtons ();
			// The button label names the half that is not currently shown.
			string otherHalfLabel = "21-40";
			// Sizes use a sixth of the screen height as the unit so the layout scales with
			// resolution.
			float unit = Screen.height / 6f;
			Rect switchLevelsRect = new Rect (Screen.width - unit * 1.3f, Screen.height - Screen.height / 9f, unit * 1.1f, unit / 2);
			if (levelsScreenOn == 1) {
				otherHalfLabel = "1-20";
			}
			GUIStyle textButtonStyle = GUI.skin.GetStyle ("textbutton");
			textButtonStyle.fontSize = (int)(Screen.height / 35.0f);
			if (GUI.Button (switchLevelsRect, otherHalfLabel, "textbutton")) {
				if (levelsScreenOn == 0) {
					levelsScreenOn = 1;
				} else {
					levelsScreenOn = 0;
				}
			}
		}
	}
	
	void Rescale ()
	{
		if (GameGUI.currentChoose == 1) {
			LoadSubLevel (GameGUI.globalChapter);
		}
	}
	
	void Update ()
	{
		// A width change rebuilds the layout through Rescale.
		if (lastScreenWidth != Screen.width) {
			lastScreenWidth = Screen.width;
			Rescale ();
		}
	}
	
	/// <summary>
	/// Takes the item count from the chapter's entry in maxSubLevels and returns to the first page;
	/// a parentLevel outside that array throws.
	/// </summary>
	private void LoadSubLevel (int parentLevel)
	{
		numberSubLevelItems = maxSubLevels [parentLevel];
		// Rounded up at 20 per page: 7 items give 1 page, 20 give 1, 21 give 2.
		numberSubLevelPages = (numberSubLevelItems + numberItemPerRow * numberRowPerPage - 1) / (numberItemPerRow * numberRowPerPage);
		RecalcButtons ();
		currentSubLevelPage = 0;
	}
	
	/// <summary>
	/// Linear search using item.Equals, so item must not be null.
	/// </summary>
	bool Contains<T> (T[] items, T item)
	{		
		foreach (T other in items) {
			if (item.Equals (other))
				return true;
		}
		return false;
	}

	private void DrawSubLevelButtons ()
	{
		GUI.skin.GetStyle ("Label").fontSize = Screen.height / 5;
		levelNumberStyle.fontSize = (int)(Screen.height / 24.0f);
		levelScoreStyle.fontSize = (int)(Screen.height / 40.0f);
		
		for (int i = 0; i < numberSubLevelPages; ++i) {
			float pageLeft = currentSubLevelLeft + i * Screen.width;
			// Only pages overlapping the band from one screen width left to two screen widths
			// right are drawn.
			if (pageLeft > (-Screen.width) && pageLeft < (2 * Screen.width)) {
				for (int k = 0; k < numberRowPerPage; ++k) {
					for (int j = 0; j < numberItemPerRow; ++j) {
						// Twenty cells per page: page 0, row 1, column 2 is idx 7, shown as 8, or
						// as 28 on the second half.
						int idx = i * (numberItemPerRow * numberRowPerPage) + k * numberItemPerRow + j;
						if (idx < numberSubLevelItems) {
							Rect cellRect = new Rect ();
							cellRect.width = (Screen.height / 6) * 1.2f;
							cellRect.height = (Screen.height / 6) * 1.2f;
							// Column x positions are fixed offsets from the screen centre and row
							// y positions are fixed fractions of quarter heights, in units of
							// Screen.height / 6, which is integer division and truncates first.
							if (j == 0) {
								cellRect.x = (Screen.width / 2) - (Screen.height / 6) * 2f;
							}
							if (j == 1) {
								cellRect.x = (Screen.width / 2) - (Screen.height / 6) * 0.95f;
							}
							if (j == 2) {
								cellRect.x = (Screen.width / 2) + (Screen.height / 6) * 0.15f;
							}
							if (j == 3) {
								cellRect.x = (Screen.width / 2) + (Screen.height / 6) * 1.3f;
							}
							if (j == 4) {
								cellRect.x = (Screen.width / 2) + (Screen.height / 6) * 2.41f;
							}
							if (k == 0) {
								cellRect.y = ((Screen.height / 4) * 0.8f) - (Screen.height / 7f);
							}
							if (k == 1) {
								cellRect.y = ((Screen.height / 4) * 1.6f) - (Screen.height / 7f);
							}
							if (k == 2) {
								cellRect.y = ((Screen.height / 4) * 2.45f) - (Screen.height / 7f);
							}
							if (k == 3) {
								cellRect.y = ((Screen.height / 4) * 3.3f) - (Screen.height / 7f);
							}
							Rect scoreRect = new Rect (cellRect.x + cellRect.width / 1.93f, cellRect.y + cellRect.height / 1.45f, cellRect.width / 3, cellRect.width / 6);
							// The level number sits 112 reference pixels above the score, scaled
							// by heightRatio.
							Rect numberRect = new Rect (scoreRect.x, scoreRect.y - 112 * heightRatio, scoreRect.width, scoreRect.height + 10 * heightRatio);
							int firstHalfIndex = GameGUI.globalChapter * 40 + idx;
							if (firstHalfIndex < scoreNumbers.Count) {
								scoreRect.y -= 70 * heightRatio;
								GUI.Label (scoreRect, scoreNumbers[firstHalfIndex + levelsScreenOn * 20] + string.Empty, levelScoreStyle);
								GUI.Label (numberRect, (idx + 1 + levelsScreenOn * 20).ToString (), levelNumberStyle);
							}
							// Save slot for the cell: chapter 1, idx 7 on the second half gives 40
							// + 7 + 20 = 67.
							int saveIndex = (GameGUI.globalChapter * 40 + idx) + (levelsScreenOn * 20);
							Rect starRect = new Rect (cellRect.x + cellRect.width / 10, cellRect.y + cellRect.height * 0.45f, cellRect.width / 6, cellRect.width / 6);
							if (saveIndex < starNumbers.Count) {
								// Draws three stars, filled with starIcons[0] for the first N
								// where N is the saved count; the x shift runs before each draw,
								// so the first star sits 1.5 widths right of the base.
								for (int k1 = 0; k1 < 3; k1++) {
									starRect.x += starRect.width * 1.5f;
									Texture2D starIcon = k1 < starNumbers [saveIndex] ? starIcons [0] : starIcons [1];
									GUI.DrawTexture (starRect, starIcon);
								}
							} else {
								for (int k1 = 0; k1 < 3; k1++) {
									starRect.x += starRect.width * 1.5f;
									GUI.DrawTexture (starRect, starIcons [1]);
								}
							}
						}
					}
				}
			}
		}
	}
	
	void SetHeightRatioNormal ()
	{
		// On a 1600-pixel-high screen the ratio is 2, so the 112-pixel number offset becomes 224.
		heightRatio = Screen.height / (float)DEFAULT_SCREEN_HEIGHT;
	}
	
	/// <summary>
	/// Same ratio, measured against a 1536-pixel reference height.
	/// </summary>
	void SetHeightRatioIpad3 ()
	{
		heightRatio = Screen.height / (float)DEFAULT_SCREEN_HEIGHT_IPAD3;
	}
}
