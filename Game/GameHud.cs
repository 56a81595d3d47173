/*
 * Drives the in-game heads-up display. It tracks diamonds, score and the countdown, and mirrors
 * the score into GameGUI.totalPoints. Each frame it redraws the text fields and a star progress
 * bar whose fill and star texture follow GameGUI's bronze, silver and gold thresholds. Other
 * scripts feed it through Reset, DecreaseTime, CollectDiamond and the score methods. Update reads
 * the shared GameGUI state to pause audio, lay out icons when the width changes, and tear the HUD
 * down when play stops with a zero score.
 */
using System;
using UnityEngine;

public class GameHud : MonoBehaviour
{
	public Camera menuCamera;
	public GameObject starProgressBar;
	public GameObject progressPlane;
	public GameObject starPlane;
	public Texture[] starTextures;
	public GUIText levelText;
	public GUIText diamondsText;
	public GUIText timerText;
	public GUIText dynamiteText;
	public GUIText scoreText;
	public GameObject scoreEffect;
	public GameObject diamondImage;
	public GameObject clockImage;
	public GameObject dynamiteImage;
	public AudioClip countdownSfx;
	public AudioClip sirenSfx;
	public AudioClip scoreSfx;
	public AudioClip finalSfx;
	private int diamonds = 0;
	/// <summary>
	/// Starting value only; Reset replaces it with GameGUI.timetocomplete.
	/// </summary>
	private float timetocomplete = 120;
	private int score = 0;
	private float timeplayed = 0;
	/// <summary>
	/// Starts at -1 so the first Update with a non-negative point total redraws the star bar.
	/// </summary>
	private int lastStarPoints = -1;
	private int nextDiamondScore;
	private int lastScreenWidth = -1;
	/// <summary>
	/// Diamonds picked up in the current quick run; each adds 100 to the next diamond's points, and
	/// Update clears it after 1.5 s without a pickup.
	/// </summary>
	public int diamondRunCount = 0;
	private double lastCollectedTime = 0;
	private int changeSound = 0;
	private bool audioPaused;
	private bool soundPaused;
	
	void Start ()
	{
		UpdateControls ();
		if (!GameGUI.hasExploding) {
			dynamiteImage.SetActive (false);
		}
	}
	
	/// <summary>
	/// Moves each icon to a fixed fraction of the screen width (diamond 15%, clock 28.5%, bar 70%,
	/// dynamite 42.5%) by converting to screen space, replacing x, and converting back with the
	/// same y and depth; on an 800-pixel-wide screen the clock lands at x = 228.
	/// </summary>
	void UpdateControls ()
	{
		if (diamondsText) {
			Vector3 pos = menuCamera.WorldToScreenPoint (diamondImage.transform.position);
			Vector3 newPos = menuCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.15f, pos.y, pos.z));
			diamondImage.transform.position = newPos;
			
			pos = menuCamera.WorldToScreenPoint (clockImage.transform.position);
			newPos = menuCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.285f, pos.y, pos.z));
			clockImage.transform.position = newPos;
			
			pos = menuCamera.WorldToScreenPoint (starProgressBar.transform.position);
			newPos = menuCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.7f, pos.y, pos.z));
			starProgressBar.transform.position = newPos;
			
			pos = menuCamera.WorldToScreenPoint (starProgressBar.transform.position);
			newPos = menuCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.425f, pos.y, pos.z));
			dynamiteImage.transform.position = newPos;
			
			lastScreenWidth = Screen.width;
		}
	}
	
	/// <summary>
	/// Wall-clock seconds since the Unix epoch in UTC, used to time the gaps between diamond
	/// pickups.
	/// </summary>
	private double GetCurrentTime ()
	{
		return (System.DateTime.UtcNow - new System.DateTime (1970, 1, 1)).TotalSeconds;
	}
	
	public void Reset ()
	{
		// Chapter and level are zero-based in GameGUI, so chapter 0, level 4 is shown as 1-5.
		levelText.text = Localization.getLocalizedString ("course") + "\n" + (GameGUI.globalChapter + 1) + "-" + (GameGUI.globalLevel + 1);
		diamonds = 0;
		score = 0;
		timeplayed = 0;
		timetocomplete = GameGUI.timetocomplete;
		if (progressPlane) {
			// Shrinks the progress bar back to a near-empty width.
			progressPlane.GetComponent<Renderer>().transform.localScale = new Vector3 (0.01f, 0.05f, 0.03f);
		}
	}
	
	public int GetDiamondsCollected ()
	{
		return diamonds;
	}
	
	public float GetTimeToComplete ()
	{
		return timetocomplete;
	}
	
	public int GetScore ()
	{
		return score;
	}
	
	/// <summary>
	/// Each call adds 0.01 to played time and, while more than 0.02 remains, takes 0.01 off the
	/// countdown; the 11.99–12.01 window catches the 12-second mark even though repeated 0.01 steps
	/// are inexact in float, and raises the hurry-up instructions through GameGUI.
	/// </summary>
	public void DecreaseTime ()
	{
		timeplayed += 0.01f;
		if (timetocomplete > 0.02f) {
			timetocomplete -= 0.01f;
			if (timetocomplete > 11.99f && timetocomplete < 12.01f) {
				if (countdownSfx) {
					playSfx (countdownSfx);
				}
				GameGUI.bShowInstructions = true;
				GameGUI.strIntructionsTitle = Localization.getLocalizedString ("hurryup");
				GameGUI.strIntructionsText = Localization.getLocalizedString ("losespeedbonus");
			}
		}
	}
	
	/// <summary>
	/// Scores 1000 plus 100 per diamond already in the current run, so three quick pickups give
	/// 1000, 1100 and 1200; reaching GameGUI.required turns the count green.
	/// </summary>
	public void CollectDiamond (Vector3 pos)
	{
		diamonds += 1;
		
		IncreaseScore (pos, 1000 + diamondRunCount * 100);
		lastCollectedTime = GetCurrentTime ();
		diamondRunCount++;
		
		if (diamonds >= GameGUI.required) {
			diamondsText.color = new Color (0.0f, 0.9f, 0.0f);
		}
		
		if (diamondsText) {
			diamondsText.fontSize = (int)(Screen.height / 35.0f);
			diamondsText.text = diamonds + "/" + GameGUI.required;
		}
	}
	
	public void DecreaseScore (int points)
	{
		score -= points;
		PlayScoreSound ();
	}
	
	public void IncreaseScore (Vector3 pos, int points)
	{
		// Update's star bar reads GameGUI.totalPoints, so it has to follow every increase.
		score += points;
		GameGUI.totalPoints = score;
		
		if (scoreEffect) {
			// The popup spawns 1.5 units lower on z than the pickup position.
			Vector3 relPos = new Vector3 (pos.x, pos.y, pos.z - 1.5f);
			var scoreEffectInst = (GameObject)Instantiate (scoreEffect, relPos, Quaternion.Euler (0, 0, 0));
			var scoreItem = scoreEffectInst.GetComponent<ScorePopupItem> ();
			if (scoreItem) {
				scoreItem.BringItForward (points);
			}
		}
	}
	
	public void PlayFinalSound ()
	{
		if (finalSfx) {
			playSfx (finalSfx);
		}
	}
	
	/// <summary>
	/// Only odd-numbered calls play, so rapid score changes sound every other time; unlike playSfx
	/// it restarts the clip 0.1 s in even if a sound is already playing.
	/// </summary>
	public void PlayScoreSound ()
	{
		changeSound++;
		if (scoreSfx && ((changeSound % 2) == 1)) {
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().clip = scoreSfx;
			GetComponent<AudioSource>().time = 0.1f;
			GetComponent<AudioSource>().Play ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//hide dynamite stuff if the game is not being played
		if (GameGUI.gamePlaying == false) {
			if (dynamiteImage) {
				dynamiteImage.SetActive (false);
			}
			if (dynamiteText) {
				dynamiteText.gameObject.SetActive (false);
			}
		}
		
		// Audio is paused only during the last 12 seconds, when the countdown sound may be
		// running; soundPaused makes each pause and resume happen once.
		if (GameGUI.gamePaused) {
			if (timetocomplete < 12 && timetocomplete > 0 && !soundPaused) {
				GetComponent<AudioSource>().Pause ();
				soundPaused = true;
			}
		} else {
			if (soundPaused) {
				GetComponent<AudioSource>().Play ();
				soundPaused = false;
			}
		}
		if (Screen.width != lastScreenWidth) {
			UpdateControls ();
		}
		
		//star progress bar
		if (starProgressBar) {
			// Uses the larger of GameGUI.finalPoints and totalPoints, and redraws only when that
			// value changes.
			int points = GameGUI.finalPoints;
			if (GameGUI.finalPoints < GameGUI.totalPoints) {
				points = GameGUI.totalPoints;
			}
			if (points != lastStarPoints) {
				int phase = 0;
				// Thresholds are exclusive, so exactly bronze points stays in phase 0; phase also
				// indexes starTextures, which therefore needs at least four entries.
				if (points > GameGUI.bronze) {
					phase = 1;
				}
				if (points > GameGUI.silver) {
					phase = 2;
				}
				if (points > GameGUI.gold) {
					phase = 3;
				}
				// The bar's scale depends on the phase: 2×bronze before bronze, 1.5×silver after
				// it, gold after silver. With bronze 1000 and 500 points: fill 0.25, x -1.215,
				// width 0.09875.
				int sectionMax = GameGUI.bronze * 2;
				if (phase > 0) {
					sectionMax = (int)(GameGUI.silver * 1.5f);
				}
				if (phase > 1) {
					sectionMax = GameGUI.gold;
				}
				
				float fill = (float)points / (float)sectionMax;
				if (fill > 1) {
					fill = 1;
				}
				// A near-zero fill is raised to 0.02 so the bar stays visible.
				if (fill < 0.01f) {
					fill = 0.02f;
				}
				progressPlane.GetComponent<Renderer>().transform.localPosition =
					new Vector3 (-1.68f + 1.86f * fill, 0.2350f, 0.5f);
				
				progressPlane.GetComponent<Renderer>().transform.localScale =
					new Vector3 (0.395f * fill, 0.05f, 0.03f);
				
				starPlane.GetComponent<Renderer>().material.mainTexture = starTextures [phase];
				
				lastStarPoints = points;
			}
		}
		
		// Pauses audio once when play stops with time left; audioPaused keeps this from repeating.
		if (!GameGUI.gamePlaying && timetocomplete > 0 && !audioPaused) {
			audioPaused = true;
			if (GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Pause ();
			}
		}
		
		// When play stops with no score, the HUD texts and star bar are destroyed once; nulling
		// diamondsText and starProgressBar makes later frames skip this and every later HUD
		// update.
		if (!GameGUI.gamePlaying && score == 0 && diamondsText) {
			Destroy (diamondsText.gameObject);
			Destroy (dynamiteText.gameObject);
			Destroy (timerText.gameObject);
			Destroy (scoreText.gameObject);
			Destroy (starProgressBar);
			starProgressBar = null;
			diamondsText = null;
			return;
		}
		
		if (!GameGUI.gamePlaying && score == 0) {
			return;
		}
		
		// More than 1.5 seconds since the last diamond ends the run bonus.
		if (GetCurrentTime () - lastCollectedTime > 1.5) {
			diamondRunCount = 0;
		}
		
		//text output
		if (diamondsText) {
			diamondsText.fontSize = (int)(Screen.height / 35.0f);
			diamondsText.text = diamonds + "/" + GameGUI.required;
			timerText.fontSize = (int)(Screen.height / 35.0f);
			// Shows time played to two decimals above GameGUI's time limit.
			timerText.text = timeplayed.ToString ("F2") + "\n" + GameGUI.timetocomplete;
			if (GameGUI.hasExploding) {
				dynamiteText.fontSize = (int)(Screen.height / 35.0f);
				dynamiteText.text = GameGUI.dynamite.ToString ();
			}
			scoreText.fontSize = (int)(Screen.height / 35.0f);
			scoreText.text = Localization.getLocalizedString ("score") + "\n" + score;
		}
	}
	
	/// <summary>
	/// Swaps in the clip but starts playback only when the source is idle.
	/// </summary>
	void playSfx (AudioClip sfx)
	{
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play ();
		}
	}
}
