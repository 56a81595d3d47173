/*
 * Runs the in-game pause menu and the end-of-course score tally, and stores per-level stars and
 * best scores in PlayerPrefs. Update reads input, toggles the pause flag, freezes time and lava
 * particles, and slides the menu panel, while OnGUI draws that panel or the instructions and
 * starts the course-clear effects. Once the title effect finishes, MoveFinalPoints runs on a timer
 * and moves the HUD score into GameGUI.finalPoints. When the score is used up it saves stars,
 * shows them, checks achievements and saves the score, in that order. Much of the state lives in
 * GameGUI statics that other code also reads and writes.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PauseManager : MonoBehaviour
{
    public GameHud gameHud;
    public UIBlackHole blackHole;
    public GameObject menuCamera;

    public EffectManager courseClearText;
    public EffectManager finalPoints;
    public EffectManager epicWin;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;


    public static bool isShowHelp = false;

    public GUISkin guiskin;

    public GUISkin guiSkinInstructions;
    public GUISkin guiSkinInstructionsNonEnglish;

    public GUIContent mWindowContent;
    private bool isShow = false;

    public Texture boxBg;
    public Texture pauseButton;

    public List<Texture> textures = new List<Texture>();
    public List<Texture> helpBox = new List<Texture>();

    /// <summary>
    /// Button and font size unit; it is recomputed from the screen height before each drawing pass
    /// that uses it.
    /// </summary>
    float scaleWidth = 60;
    /// <summary>
    /// Panel and button x offsets, slid between -Screen.width/4 (hidden) and 0 (shown) by Update.
    /// </summary>
    float maxRight;
    float maxButtonRight;
    /// <summary>
    /// Left edge of the click-to-close area, slid between Screen.width (hidden) and Screen.width/4
    /// (shown).
    /// </summary>
    float maxLeft;

    private int lastButtonSelectedPauseMenu = 0;  //0 = course menu, 1 = restart course, 2 = music on/off

    private int lastButtonSelectedEndOfLevelMenu = 1;  //0 = course menu, 1 = restart course, 2 = goto next course

    private bool bLeftOn = false;
    private bool bRightOn = false;
    private bool bUpOn = false;
    private bool bDownOn = false;
    private bool bSelectOn = false;

    /// <summary>
    /// Static, so the lists outlive this component and are shared across scenes; index is chapter *
    /// 40 + level, e.g. chapter 2, level 5 gives 85.
    /// </summary>
    public static List<int> starNumbers = new List<int>();          //number of stars per level 0-240
    public static List<int> scoreNumbers = new List<int>();         //score per level 0-240
    /// <summary>
    /// Keeps the lava particle pause and resume to one call per state change rather than one per
    /// frame.
    /// </summary>
    private bool bPausedLava = false;
    private GameObject[] lavaObjects;

    private bool shownIntroText = false;
    /// <summary>
    /// Points moved from the HUD score to the final total on each tally tick; OnGUI sets it from
    /// the score size.
    /// </summary>
    private int scoreDecrementer = 113;

    /// <summary>
    /// Set by Submit during the tally so the next tick moves the whole remaining score at once.
    /// </summary>
    private bool skipButtonPressed = false;

    
	// Use this for initialization
	void Start ()
    {
        // The engine reads the screen only once the component runs, not in field initializers.
        maxRight = -Screen.width / 4f;
        maxButtonRight = -Screen.width / 4f;
        maxLeft = Screen.width;

        //read the stars collected
        string starString = PlayerPrefs.GetString("Star_Numbers");
        // With no saved string the static list is not cleared, so whatever it already holds is
        // kept and then padded below.
        if (starString != string.Empty)
        {
            // RemoveEmptyEntries drops empty pieces, so "3,,2" loads as two entries rather than
            // failing on an empty string.
            string[] stringNumbers = starString.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            starNumbers.Clear();
            for (int i = 0; i < stringNumbers.Length; i++)
            {
                int iValue = int.Parse(stringNumbers[i]);
                starNumbers.Add(iValue);
            }
        }

        //read the score
        string scoreString = PlayerPrefs.GetString("Score_Numbers");
        if (scoreString != string.Empty)
        {
            string[] stringNumbers = scoreString.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            scoreNumbers.Clear();
            for (int i = 0; i < stringNumbers.Length; i++)
            {
                int iValue = int.Parse(stringNumbers[i]);
                scoreNumbers.Add(iValue);
            }
        }

        // Pads both lists to 240 entries so any chapter * 40 + level index can be read and written
        // without range checks.
        while(starNumbers.Count < 240)
        {
            starNumbers.Add(0);
        }
        while(scoreNumbers.Count < 240)
        {
            scoreNumbers.Add(0);
        }

        // A stored 1 means muted; ToggleMusic writes the key with the same meaning.
        MusicEffect.isMute = PlayerPrefs.GetInt("MusicOn", 0) == 1;
        SoundEffect.isMute = PlayerPrefs.GetInt("SoundOn", 0) == 1;

        lastButtonSelectedPauseMenu = 0;
        lastButtonSelectedEndOfLevelMenu = 1;
        // Preselects "next course" (2) when one exists, otherwise "restart" (1), since the next
        // button is hidden on the last course.
        if (GameGUI.globalLevel + 1 < GameGUI.numberOfCourses)
        {
            lastButtonSelectedEndOfLevelMenu = 2;
        }

        // Game music starts here only outside the intro scene and once GameGUI reports the game
        // has started.
        if (GameGUI.gameGui && GameGUI.gameGui.introScene == false && GameGUI.started)
        {
            MusicEffect.Play(Music.Game);
        }

        lavaObjects = GameObject.FindGameObjectsWithTag("Lava");
    }
	
	
    /// <summary>
    /// Runs for every GUI event, so the course-clear branch relies on clearing showCourseClear to
    /// start its animations only once.
    /// </summary>
    void OnGUI()
    {
        // Draws nothing while the black hole transition plays.
        if (UIBlackHole.animating)
            return;

        // Mirrors the local pause flag into the shared GameGUI state on each GUI event.
        GameGUI.gamePaused = isShow;

        GUI.depth = -3;
        GUI.skin = guiskin;

        if (GameGUI.gameGui && GameGUI.gameGui.introScene)
        {
            if (GameGUI.bShowInstructions)
            {
                ShowIntructions();
                // Once the instructions have been drawn, the latch keeps the intro button visible
                // even after bShowInstructions is cleared.
                shownIntroText = true;
            }

            if (shownIntroText)
                CIntroScene.Instance.ShowIntroButton();
            return;
        }

        GUI.skin = guiskin;

        if (GameGUI.gamePlaying)
        {
            if (GameGUI.bShowInstructions)
            {
                ShowIntructions();
            }

            GUI.skin = guiskin;
            DrawButton();
        }
        else if(GameGUI.showCourseClear)
        {
            // Consumed at once so later GUI events do not restart the title and points animations.
            GameGUI.showCourseClear = false;
            if (courseClearText)
            {
                courseClearText.ResetAnimation();
                courseClearText.PlayAnimation(0.8f, TitleEffectFinished);
            }
            if (finalPoints)
            {
                // Each later check overrides the earlier one, so the largest threshold passed
                // wins; a score of 60000 passes 50000 but not 70000 and gives 383 per tick, about
                // 157 ticks or six seconds at the 0.04 s repeat.
                scoreDecrementer = 113;
                if (gameHud.GetScore() > 10000)
                    scoreDecrementer = 153;
                if (gameHud.GetScore() > 15000)
                    scoreDecrementer = 193;
                if (gameHud.GetScore() > 20000)
                    scoreDecrementer = 233;
                if (gameHud.GetScore() > 25000)
                    scoreDecrementer = 273;
                if (gameHud.GetScore() > 30000)
                    scoreDecrementer = 313;
                if (gameHud.GetScore() > 40000)
                    scoreDecrementer = 343;
                if (gameHud.GetScore() > 50000)
                    scoreDecrementer = 383;
                if (gameHud.GetScore() > 70000)
                    scoreDecrementer = 443;
                if (gameHud.GetScore() > 90000)
                    scoreDecrementer = 613;
                if (gameHud.GetScore() > 120000)
                    scoreDecrementer = 743;
                if (gameHud.GetScore() > 150000)
                    scoreDecrementer = 883;

                // Speed bonus: a completion time value of 30 gives 30 * 131 = 3930 starting
                // points; at 0.2 or below the total is left as it was.
                if (gameHud.GetTimeToComplete() > 0.2f)
                {
                    GameGUI.finalPoints = (int)(gameHud.GetTimeToComplete() * 131);
                    finalPoints.Text = Localization.getLocalizedString("speedbonus") + " " + GameGUI.finalPoints;
                    finalPoints.ResetAnimation();
                    finalPoints.PlayAnimation(1.2f);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the total beats the stored best for this level and SaveStars has
    /// already set starsWon to 3; the whole 240-entry list is rewritten as one comma-separated
    /// string.
    /// </summary>
    bool SaveScore()
    {
        bool bEpicScore = false;

        //save score
        int iLevelValue = GameGUI.globalChapter * 40 + GameGUI.globalLevel;
        while (scoreNumbers.Count < 240)
        {
            scoreNumbers.Add(0);
        }
        // Equal or lower totals leave the stored best and PlayerPrefs untouched.
        if (GameGUI.finalPoints > scoreNumbers[iLevelValue])
        {
			
			if(GameGUI.starsWon == 3){
			    bEpicScore = true;			
			}
            scoreNumbers[iLevelValue] = GameGUI.finalPoints;          
            string scoreString = string.Empty;
            for (int i = 0; i < scoreNumbers.Count; i++)
            {
                if (i != 0)
                    scoreString += ',';
                scoreString += scoreNumbers[i];
            }
            PlayerPrefs.SetString("Score_Numbers", scoreString);
        }
        return bEpicScore;
    }

    /// <summary>
    /// Star count uses strict comparisons, so a total exactly equal to the bronze threshold earns 0
    /// stars; only an improvement is saved, but starsWon always reflects this run.
    /// </summary>
    void SaveStars()
    {
        int iLevelValue = GameGUI.globalChapter * 40 + GameGUI.globalLevel;

        int iCurrentLevelStars = 0;
        // Marks the end-of-level state; Update then routes Cancel and menu keys to leaving for the
        // course menu.
        GameGUI.showFinalButtons = true;
        if (GameGUI.finalPoints > GameGUI.bronze)
        {
            iCurrentLevelStars = 1;
        }
        if (GameGUI.finalPoints > GameGUI.silver)
        {
            iCurrentLevelStars = 2;
        }
        if (GameGUI.finalPoints > GameGUI.gold)
        {
            iCurrentLevelStars = 3;
        }
        while (starNumbers.Count < 240)
        {
            starNumbers.Add(0);
        }
        if (iCurrentLevelStars > starNumbers[iLevelValue])
        {
            starNumbers[iLevelValue] = iCurrentLevelStars;
            string starString = string.Empty;
            for (int i = 0; i < starNumbers.Count; i++)
            {
                if (i != 0)
                    starString += ',';
                starString += starNumbers[i];
            }
            PlayerPrefs.SetString("Star_Numbers", starString);
        }

        GameGUI.starsWon = iCurrentLevelStars;


    }

    /// <summary>
    /// Repeats the threshold test from SaveStars and turns on one star object per star earned, e.g.
    /// a total between silver and gold shows star1 and star2.
    /// </summary>
    void ShowStars()
    {
        int stars = 0;
        CFinalMenu.Instance.ShowButtons();

        if (GameGUI.finalPoints > GameGUI.bronze)
        {
            stars = 1;
        }
        if (GameGUI.finalPoints > GameGUI.silver)
        {
            stars = 2;
        }
        if (GameGUI.finalPoints > GameGUI.gold)
        {
            stars = 3;
        }       

        star1.SetActive(stars > 0);

        star2.SetActive(stars > 1);

        star3.SetActive(stars > 2);

    }


    /// <summary>
    /// Callback for the course-clear title animation; the tally starts 1.4 s later and ticks every
    /// 0.04 s of scaled time.
    /// </summary>
    void TitleEffectFinished()
    {
        // With no speed bonus nothing was shown yet, so a zero final score line is displayed at
        // once.
        if (GameGUI.finalPoints == 0)
        {
            finalPoints.Text = Localization.getLocalizedString("finalscore") + " " + GameGUI.finalPoints;
            finalPoints.ResetAnimation();
            finalPoints.PlayAnimation(0f);
        }
        InvokeRepeating("MoveFinalPoints", 1.4f, 0.04f);
    }

    /// <summary>
    /// Each tick moves scoreDecrementer points from the HUD into the final total; the last tick
    /// moves the rest and runs the save sequence.
    /// </summary>
    void MoveFinalPoints()
    {
        if (gameHud.GetScore() > 0)
        {
            // Strictly greater, so the closing branch also handles a remainder equal to the step.
            if (gameHud.GetScore() > scoreDecrementer && skipButtonPressed == false)
            {
                GameGUI.finalPoints += scoreDecrementer;
                gameHud.DecreaseScore(scoreDecrementer);

                finalPoints.Text = Localization.getLocalizedString("finalscore") + " " + GameGUI.finalPoints;
            }
            else
            {
                // If this subtraction leaves the HUD score at zero, the outer check makes later
                // ticks do nothing, so the save sequence runs once.
                GameGUI.finalPoints += gameHud.GetScore();
                gameHud.DecreaseScore(gameHud.GetScore());
                finalPoints.Text = Localization.getLocalizedString("finalpoints") + " " + GameGUI.finalPoints;

                //save high score
                SaveStars();
                ShowStars();

                UnlockAchievements();

                if (SaveScore())
                {
                    if (epicWin)
                    {
                        epicWin.ResetAnimation();
                        epicWin.PlayAnimation(0.5f);
                    }
                }
                else
                {
                    gameHud.PlayFinalSound();
                }

                // Writes the star and score strings set above to disk in one call.
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Picks the English or non-English instruction skin from the system language and lays out the
    /// title and text in a box.
    /// </summary>
    void ShowIntructions()
    {
        if(Localization.converSystemLangToCode(Application.systemLanguage) == "en")
        {
            GUI.skin = guiSkinInstructions;
        }
        else
        {
            GUI.skin = guiSkinInstructionsNonEnglish;
        }
             
        // Example on a 1920x1080 screen: scaleWidth 180, area x 960 - 192*4 = 192, width 1536, top
        // 756, height 324, title font 60.
        scaleWidth = Screen.height / 6f;

        GUILayout.BeginArea(new Rect((Screen.width / 2) - (Screen.width/10 * 4), Screen.height * 0.7f, (Screen.width / 10 * 8), Screen.height * 0.3f));
        GUILayout.BeginVertical();

        // The style comes from the active skin, so these font and alignment edits stay on that
        // skin's Label style for later draws.
        GUIStyle intructionsTitleStyle = GUI.skin.GetStyle("Label");
        intructionsTitleStyle.fontSize = (int)(scaleWidth / 3);
        intructionsTitleStyle.alignment = TextAnchor.MiddleLeft;
        GUILayout.Label(GameGUI.strIntructionsTitle, intructionsTitleStyle);

        GUILayout.Space(Screen.height * 0.02f);

        intructionsTitleStyle.fontSize = (int)(scaleWidth / 4);
        intructionsTitleStyle.alignment = TextAnchor.MiddleLeft;
        if (GameGUI.gameGui.introScene)
        {
            // In the intro scene the body text is larger and centred: 180 / 3.4 gives font size
            // 52.
            intructionsTitleStyle.fontSize = (int)(scaleWidth / 3.4f);
            intructionsTitleStyle.alignment = TextAnchor.MiddleCenter;
        }
        GUILayout.Label(GameGUI.strIntructionsText, intructionsTitleStyle);

        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    // draw the dialog
    void DoWindow(int windowID)
    {
        // Title at half the size unit and body at a third, both written to the skin's shared Label
        // style.
        GUIStyle labelStyle0 = GUI.skin.GetStyle("Label");
        labelStyle0.fontSize = (int)(scaleWidth / 2);
        labelStyle0.alignment = TextAnchor.MiddleCenter;
        GUILayout.Label(GameGUI.strIntructionsTitle, labelStyle0);

        labelStyle0.fontSize = (int)(scaleWidth / 3);
        labelStyle0.alignment = TextAnchor.MiddleLeft;
        GUILayout.Label(GameGUI.strIntructionsText, labelStyle0);
    }

    /// <summary>
    /// Draws an invisible, text-free button whose look comes entirely from the named skin style.
    /// </summary>
    bool GUIButton(Rect r, string style)
    {
        return GUI.Button(r, string.Empty, style);
    }

    /// <summary>
    /// Draws the texture first, then a button over the same rect, so clicks on the picture
    /// register.
    /// </summary>
    bool GUIButtonTexture2D(Rect r, Texture t, string style)
    {
        GUI.DrawTexture(r, t);
        return GUI.Button(r, string.Empty, style);
    }

    void DrawIntroButton()
    {
        // Uses texture slot 7 as the menu icon, sized to one eighth of the screen height in the
        // top-right corner.
        int iTexture = 7;
        scaleWidth = Screen.height / 8f;
        if (GUIButtonTexture2D(new Rect(Screen.width - scaleWidth * 1.2f, scaleWidth * 0.1f, scaleWidth, scaleWidth), textures[iTexture], "trans_button"))  //menu
        {
            GotoCourseMenu();
        }
    }

    void DrawButton()
    {
       
        // Style names for each pause button; the one matching lastButtonSelectedPauseMenu gets its
        // "Selected" variant.
        string buttonSelectedString0 = "ListLevelsButton";
        string buttonSelectedString1 = "ReplayButton";
        string buttonSelectedString2 = "MusicButton";
        string buttonSelectedString3 = "MusicButtonOff";
        if (GamePlay.isConsole)
        {
            switch (lastButtonSelectedPauseMenu)
            {
                case 0:
                    buttonSelectedString0 = "ListLevelsButtonSelected"; break;
                case 1:
                    buttonSelectedString1 = "ReplayButtonSelected"; break;
                case 2:
                    buttonSelectedString2 = "MusicButtonSelected";
                    buttonSelectedString3 = "MusicButtonOffSelected";
                    break;
            }
        }
        {
            switch (lastButtonSelectedPauseMenu)
            {
                 case 0:
                    buttonSelectedString0 = "ListLevelsButtonSelected";
                    break;
                 case 1:
                    buttonSelectedString1 = "ReplayButtonSelected";
                    break;
                 case 2:
                    buttonSelectedString2 = "MusicButtonSelected";
                    buttonSelectedString3 = "MusicButtonOffSelected";
                    break;
            }
        }
        // Panel is a quarter of the screen wide and slightly taller than the screen; its x follows
        // maxRight as it slides in.
        GUI.DrawTexture(new Rect(maxRight, -Screen.height / 20f, Screen.width / 4f, Screen.height * 1.1f), boxBg);

        scaleWidth = Screen.height / 6f;
        // Buttons are centred at maxButtonRight + Screen.width/8, the middle of the panel once it
        // is fully shown, at 20%, 40% and 60% of the height.
        if (GUIButton(new Rect(maxButtonRight + (Screen.width / 8) - (scaleWidth / 2), Screen.height * 2 / 10f, scaleWidth, scaleWidth), buttonSelectedString0))  //menu
        {
            GotoCourseMenu();
        }
        if (GUIButton(new Rect(maxButtonRight + (Screen.width / 8) - (scaleWidth / 2), Screen.height * 4 / 10f, scaleWidth, scaleWidth), buttonSelectedString1))  //restart
        {
            RestartCourse();
        }
        // Only one of the two music buttons is drawn, chosen by the current mute state.
        if (MusicEffect.isMute == false)
        {
            if (GUIButton(new Rect(maxButtonRight + (Screen.width / 8) - (scaleWidth / 2), Screen.height * 6 / 10f, scaleWidth, scaleWidth), buttonSelectedString2))  //musicOn
            {
                ToggleMusic();
            }
        }
        else if (GUIButton(new Rect(maxButtonRight + (Screen.width / 8) - (scaleWidth / 2), Screen.height * 6 / 10f, scaleWidth, scaleWidth), buttonSelectedString3)) //music off
        {
            ToggleMusic();
        }
        if (GamePlay.isConsole == false)
        {
            // Outside console mode, clicking anywhere to the right of the panel closes the menu.
            if (isShow && GUI.Button(new Rect(maxLeft, 0, Screen.width - maxLeft, Screen.height), string.Empty, "trans_button"))
            {
                SoundEffect.Play(Sound.MenuBack);
                isShow = false;
            }
        }
    }

    void Update()
    {
        //if we are in first part of game, then skip.
        if (GameGUI.gameGui != null && GameGUI.gameGui.introScene)
            return;

        // Pause menu navigation works only while playing and the menu is open.
        if (GameGUI.gamePlaying && isShow)
        {

            var moveHorizontal = Input.GetAxisRaw("Horizontal");
            var moveVertical = Input.GetAxisRaw("Vertical");

            // Keeps only the stronger axis so a diagonal press moves the selection once, not
            // twice.
            if (Mathf.Abs(moveHorizontal) > Mathf.Abs(moveVertical))
                moveVertical = 0;
            else if (Mathf.Abs(moveVertical) > Mathf.Abs(moveHorizontal))
                moveHorizontal = 0;

            // Each direction latches while held and acts on release, so holding a stick moves the
            // selection by exactly one step.
            if (moveHorizontal < -0.01f)
            {
                bLeftOn = true;
            }
            else
            {
                if (bLeftOn)
                {
                    bLeftOn = false;
                    ChangeButtonSelected(false);
                }
            }

            if (moveHorizontal > 0.01f)
            {
                bRightOn = true;
            }
            else
            {
                if (bRightOn)
                {
                    bRightOn = false;
                    ChangeButtonSelected(true);
                }
            }

            if (moveVertical < -0.01f)
            {
                bDownOn = true;
            }
            else
            {
                if (bDownOn)
                {
                    bDownOn = false;
                    ChangeButtonSelected(true);
                }
            }

            if (moveVertical > 0.01f)
            {
                bUpOn = true;
            }
            else
            {
                if (bUpOn)
                {
                    bUpOn = false;
                    ChangeButtonSelected(false);
                }
            }


            // Submit also acts on release, so the press that opens a scene change is not seen
            // again by the next screen's input.
            if (Input.GetButton("Submit"))
            {
                bSelectOn = true;
            }
            else
            {
                if (bSelectOn)
                {
                    bSelectOn = false;
                    ExecuteButtonSelected();
                }
            }
        }

        // Holding Submit during the tally, before the final buttons appear, sets the skip flag.
        if (GameGUI.gamePlaying == false && GameGUI.showFinalButtons == false)
        {
            if (Input.GetButton("Submit"))
            {
                skipButtonPressed = true;
            }
        }


        if (GameGUI.gamePlaying && GameGUI.showFinalButtons == false)
        {

            // Menu, Tab, Cancel or joystick button 7 toggles pause; blocked once the final buttons
            // are showing.
            if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Tab) || Input.GetButtonDown("Cancel") || Input.GetKeyDown(KeyCode.JoystickButton7))
            {
                GameGUI.escPaused = false;
                isShow = !isShow;
                GameGUI.gamePaused = isShow;
            }
        }

        if (GameGUI.gamePlaying == false && GameGUI.showFinalButtons == true)
        {

            // After the results, the same keys hide the final buttons and return to the course
            // menu.
            if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Tab) || Input.GetButtonDown("Cancel") || Input.GetKeyDown(KeyCode.JoystickButton7))
            {
                CFinalMenu.Instance.HideButtons();
                EndOfGameGotoCourseMenu();
            }
        }


        if (isShow)
        {
            // Frozen time does not stop Update, and the slide steps below are fixed per frame, so
            // the panel still animates while paused.
            Time.timeScale = 0;

            if (bPausedLava == false)
            {
                bPausedLava = true;
                foreach (GameObject lava in lavaObjects)
                {
                    ParticleSystem particleSystem = lava.GetComponent<ParticleSystem>();
                    // Pause and then Stop with children included, so the lava emitters freeze
                    // while the game is paused.
                    particleSystem.Pause(true);
                    particleSystem.Stop(true);
                }
            }

            // Panel slides 30 px per frame and the click area 90 px; on a 1920-wide screen both
            // reach their targets in 16 frames.
            if (maxRight < 0)
            {
                maxRight += 30;
                maxButtonRight += 30;
                if (maxRight > 0)
                    maxRight = 0;
                if (maxButtonRight > 0)
                    maxButtonRight = 0;
            }
            if (maxLeft > Screen.width / 4)
            {
                maxLeft -= 90;
                if (maxLeft < Screen.width / 4f)
                    maxLeft = Screen.width / 4f;
            }
        }
        if (!isShow)
        {
            // Time is forced back to normal speed on every frame the menu is closed.
            Time.timeScale = 1;

            if (bPausedLava == true)
            {
                bPausedLava = false;
                foreach (GameObject lava in lavaObjects)
                {
                    ParticleSystem particleSystem = lava.GetComponent<ParticleSystem>();
                    particleSystem.Pause(false);
                    particleSystem.Play(true);
                }
            }

            // Reverse slide, clamped so the offsets settle exactly at their hidden positions.
            if (maxRight > -Screen.width / 4f)
            {
                maxRight -= 30;
                if (maxRight < -Screen.width / 4f)
                    maxRight = -Screen.width / 4f;
                maxButtonRight -= 30;
                if (maxButtonRight < -Screen.width / 4f)
                    maxButtonRight = -Screen.width / 4f;
            }

            if (maxLeft < Screen.width)
            {
                maxLeft += 90;
                if (maxLeft > Screen.width)
                    maxLeft = Screen.width;
            }

            if (maxRight == -Screen.width / 4f && maxLeft == Screen.width)
                isShow = false;
        }
    }

    /// <summary>
    /// Pause menu wraps over indices 0 to 2; the end-of-level menu wraps the same way but skips 2
    /// when there is no next course.
    /// </summary>
    void ChangeButtonSelected(bool goDown)
    {
        if (isShow && GameGUI.showFinalButtons == false)
        {
            if (goDown == false)
            {
                if (lastButtonSelectedPauseMenu == 0)
                {
                    lastButtonSelectedPauseMenu = 2;
                }
                else
                {
                    lastButtonSelectedPauseMenu = lastButtonSelectedPauseMenu - 1;
                }
            }
            else
            {
                if (lastButtonSelectedPauseMenu == 2)
                {
                    lastButtonSelectedPauseMenu = 0;
                }
                else
                {
                    lastButtonSelectedPauseMenu = lastButtonSelectedPauseMenu + 1;
                }
            }
        }
        else if (GameGUI.showFinalButtons == true)
        {
            if (goDown == false)
            {
                // Moving up from 0 on the last course lands on 1 (restart) instead of the hidden
                // next button.
                if (lastButtonSelectedEndOfLevelMenu == 0)
                {
                    lastButtonSelectedEndOfLevelMenu = 2;
                    if (GameGUI.globalLevel + 1 >= GameGUI.numberOfCourses)
                    {
                        lastButtonSelectedEndOfLevelMenu = 1;
                    }
                }
                else
                {
                    lastButtonSelectedEndOfLevelMenu = lastButtonSelectedEndOfLevelMenu - 1;
                }
            }
            else
            {
                if (lastButtonSelectedEndOfLevelMenu == 2)
                {
                    lastButtonSelectedEndOfLevelMenu = 0;
                }
                else if (lastButtonSelectedEndOfLevelMenu == 1 && GameGUI.globalLevel + 1 >= GameGUI.numberOfCourses)
                {
                    lastButtonSelectedEndOfLevelMenu = 0;
                }
                else
                {
                    lastButtonSelectedEndOfLevelMenu = lastButtonSelectedEndOfLevelMenu + 1;
                }

            }
            // Only the end-of-level menu plays a sound on selection change.
            SoundEffect.Play(Sound.MenuBack);
        }

    }

    /// <summary>
    /// Three buttons in a row near the bottom, each a tenth of the screen height; in console mode
    /// the selected one uses the highlighted texture slot.
    /// </summary>
    void ShowFinalButtons()
    {
        float fwidth = Screen.height * 0.1f;
        float fheight = Screen.height * 0.1f;

        Rect buttonCourses = new Rect(Screen.width / 2 - (fwidth / 1.7f * 3), Screen.height - fheight * 1.5f, fwidth, fheight);
        Rect buttonRestart = new Rect(Screen.width / 2 - (fwidth / 1.7f), Screen.height - fheight * 1.5f, fwidth, fheight);
        Rect buttonNext = new Rect(Screen.width / 2 + (fwidth / 1.7f), Screen.height - fheight * 1.5f, fwidth, fheight);

        int iTexture0 = 0;
        int iTexture1 = 1;
        int iTexture2 = 7;
        if (GamePlay.isConsole)
        {
            switch (lastButtonSelectedEndOfLevelMenu)
            {
                case 0:
                    iTexture0 = 9; break;
                case 1:
                    iTexture1 = 10; break;
                case 2:
                    iTexture2 = 16; break;
            }
        }

        // With no next course the two remaining buttons are shifted right to stay centred.
        if (GameGUI.globalLevel + 1 >= GameGUI.numberOfCourses)
        {
            buttonCourses = new Rect(Screen.width / 2 - (fwidth / 1.7f * 2), Screen.height - fheight * 1.5f, fwidth, fheight);
            buttonRestart = new Rect(Screen.width / 2, Screen.height - fheight * 1.5f, fwidth, fheight);
        }
        //draw menu button
        if (GUIButtonTexture2D(buttonCourses, textures[iTexture0], "trans_button"))  //menu
        {
            EndOfGameGotoCourseMenu();
        }

        if (GUIButtonTexture2D(buttonRestart, textures[iTexture1], "trans_button"))  //Restart
        {
            EndOfGameRestartCourse();
        }

        if (GameGUI.globalLevel + 1 < GameGUI.numberOfCourses)
        {
            if (GUIButtonTexture2D(buttonNext, textures[iTexture2], "trans_button"))  //Next
            {
                EndOfGameGotoNextCourse();
            }
        }
    }

    /// <summary>
    /// Shared exit sequence: reset time and flags, lower the music to 0.3 unless muted, then leave
    /// after the black hole closes.
    /// </summary>
    void EndOfGameGotoCourseMenu()
    {

        // Time is restored first because Invoke counts scaled time, so the delayed scene load
        // would not fire with time frozen.
        Time.timeScale = 1;
        GameGUI.gamePlaying = false;
        GameGUI.showFinalButtons = false;

        if (!MusicEffect.isMute)
        {
            MusicEffect.Instance._audio.volume = 0.3f;
        }

        SoundEffect.Play(Sound.Close);
        isShow = false;

        if (menuCamera)
        {
            menuCamera.SetActive(false);
        }
        // Waits 2 s for the black hole close animation when one is assigned; otherwise leaves at
        // once.
        if (blackHole)
        {
            blackHole.Close();
            Invoke("CloseScene", 2.0f);
        }
        else
        {
            CloseScene();
        }
    }

    /// <summary>
    /// Same sequence as the course menu exit, ending in a reload of the game scene.
    /// </summary>
    void EndOfGameRestartCourse()
    {
        Time.timeScale = 1;
        GameGUI.gamePlaying = false;
        GameGUI.showFinalButtons = false;

        if (!MusicEffect.isMute)
        {
            MusicEffect.Instance._audio.volume = 0.3f;
        }

        SoundEffect.Play(Sound.Restart);
        isShow = false;

        if (menuCamera)
        {
            menuCamera.SetActive(false);
        }
        if (blackHole)
        {
            blackHole.Close();
            Invoke("RestartScene", 2.0f);
        }
        else
        {
            RestartScene();
        }
    }

    /// <summary>
    /// Same sequence again, ending in GotoNextLevel.
    /// </summary>
    void EndOfGameGotoNextCourse()
    {
        Time.timeScale = 1;
        GameGUI.gamePlaying = false;
        GameGUI.showFinalButtons = false;

        if (!MusicEffect.isMute)
        {
            MusicEffect.Instance._audio.volume = 0.3f;
        }

        SoundEffect.Play(Sound.Restart);
        isShow = false;

        if (menuCamera)
        {
            menuCamera.SetActive(false);
        }
        if (blackHole)
        {
            blackHole.Close();
            Invoke("GotoNextLevel", 2.0f);
        }
        else
        {
            GotoNextLevel();
        }
    }

    void CloseScene()
    {
        MusicEffect.Play(Music.Courses);
        // Scene name uses the 1-based chapter, e.g. chapter index 0 loads ChooseLevel1.
        TransitionManager.instance.LoadScene("ChooseLevel" + (GameGUI.globalChapter + 1), true);
    }

    void RestartScene()
    {
        TransitionManager.instance.LoadScene("GameScene", true);
    }


    /// <summary>
    /// Advances the level and saves it as the current course before loading the game scene; chapter
    /// index 2 uses its own key.
    /// </summary>
    void GotoNextLevel()
    {
        GameGUI.globalLevel++;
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

    /// <summary>
    /// Leaves directly from the pause menu without the black hole delay.
    /// </summary>
    void GotoCourseMenu()
    {
        Time.timeScale = 1;
        GameGUI.gamePlaying = false;
        SoundEffect.Play(Sound.Exit);
        MusicEffect.Play(Music.Game);
        isShow = false;
        MusicEffect.Play(Music.Courses);

        TransitionManager.instance.LoadScene("ChooseLevel" + (GameGUI.globalChapter + 1), true);

    }

    /// <summary>
    /// Reloads the game scene at normal time speed from the pause menu.
    /// </summary>
    void RestartCourse()
    {
        Time.timeScale = 1;
        SoundEffect.Play(Sound.Restart1);
        isShow = false;

        TransitionManager.instance.LoadScene("GameScene", true);
    }
    /// <summary>
    /// Flips mute, stops or restarts game music, and saves the state right away (1 means muted,
    /// matching Start).
    /// </summary>
    void ToggleMusic()
    {
        MusicEffect.isMute = !MusicEffect.isMute;
        if (MusicEffect.isMute == true)
        {
            MusicEffect.Stop();
        }
        else
        {
            MusicEffect.Play(Music.Game);
        }
        PlayerPrefs.SetInt("MusicOn", !MusicEffect.isMute ? 0 : 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs the pause menu action for the current selection on Submit release; nothing happens
    /// while the menu is closed.
    /// </summary>
    void ExecuteButtonSelected()
    {
        if (GamePlay.isConsole)
        {
            if (isShow)
            {
                switch (lastButtonSelectedPauseMenu)
                {
                    case 0:
                    GotoCourseMenu();
                    break;
                    case 1:
                    RestartCourse();
                    break;
                    case 2:
                    ToggleMusic();
                    break;
                }
            }
        }
        else
        {
            if (isShow)
            {
                switch (lastButtonSelectedPauseMenu)
                {
                    case 0:
                    GotoCourseMenu();
                    break;
                    case 1:
                    RestartCourse();
                    break;
                    case 2:
                    ToggleMusic();
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Checks per-level achievement rules using 1-based chapter and level numbers, then a
    /// full-chapter three-star award, and on Steam builds stores stats.
    /// </summary>
    public void UnlockAchievements()
    {
        int chapter = GameGUI.globalChapter + 1;
        int level = GameGUI.globalLevel + 1;


        if (chapter == 1 && level == 24 && GameGUI.batsKilled > 9)
        {
            GameGUI.gameGui.awardAchievement(1);
        }

        if (chapter == 2 && level == 27 && GameGUI.finalPoints > 124999)
        {
            GameGUI.gameGui.awardAchievement(2);
        }

        if (chapter == 2 && level == 39 && GameGUI.changedHeadlamp == false)
        {
            GameGUI.gameGui.awardAchievement(3);
        }

        if (chapter == 3 && level == 3 && GameGUI.batsKilled == 0)
        {
            GameGUI.gameGui.awardAchievement(4);
        }

        if (chapter == 4 && level == 1 && gameHud.GetDiamondsCollected() > 24)
        {
            GameGUI.gameGui.awardAchievement(5);
        }

        if (chapter == 4 && level == 40 && gameHud.GetDiamondsCollected() > 44)
        {
            GameGUI.gameGui.awardAchievement(6);
        }

        if (chapter == 5 && level == 38 && gameHud.GetDiamondsCollected() > 18)
        {
            GameGUI.gameGui.awardAchievement(7);
        }

        if (chapter == 6 && level == 19 && gameHud.GetDiamondsCollected() > 69)
        {
            GameGUI.gameGui.awardAchievement(8);
        }

        // Checked only when this run earned three stars; all 40 saved entries for the chapter must
        // be 3, e.g. chapter index 1 checks 40 to 79 and awards 11.
        if (GameGUI.starsWon == 3)
        {
            bool awardAchieve = true;
            int startValue = GameGUI.globalChapter * 40;

            for (int i = 0; i < 40; i++)
            {
                if (starNumbers[startValue + i] != 3)
                {
                    awardAchieve = false;
                }
            }

            if (awardAchieve == true)
            {
                GameGUI.gameGui.awardAchievement(10 + GameGUI.globalChapter);
            }
        }



        // Stats are stored only on the Steam build and only when the Steam manager reports it is
        // initialized; the result is only logged.
        if (GamePlay.otherversion == OtherVersion.Steam)
        {
            if (SteamManager.Initialized)
            {
                bool success = Steamworks.SteamUserStats.StoreStats();
                if (success)
                {
                    Debug.Log("Steam: Stats Stored.");
                }
                else
                {
                    Debug.Log("Steam: Unable to store stats.");
                }
            }
        }


    }

}
