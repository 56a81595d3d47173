// Playing a level (J6-J10): the level read from its file, moving and digging, diamonds and the exit,
// the end of the level and the pause, played through examples/Play on World1Levels/1.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
	// From the title to course 1-1 as a player gets there: the chapter's level select, its first button.
	const string ToLevel = "scene ChooseLevel1\nframes 5\nui Button (1)\nframes 40\n";
	const string Diamond = "send Diamond(Clone) OnTriggerEnter Miko\nframes 1\n";
	// All four diamonds, then into the open exit, well within the first second.
	const string Win = ToLevel + Diamond + Diamond + Diamond + Diamond + "send ExitDoor(Clone) OnTriggerEnter Miko\n";

	static int Vertices(string show) => int.Parse(Regex.Match(show, @"MeshFilter (\d+) vertices").Groups[1].Value);

	static string LastScene(string o) => Regex.Matches(o, "scene: .*\n").Last().Value;

	static string Zeros(int n) => string.Join(",", Enumerable.Repeat("0", n));

	// J6: settings, grid letters at -20 + column, 43 - row with their offsets, the mole and the sewer
	// on P, the centre from the grid's size; the file's comments and unknown key load nothing.
	[Fact]
	public void LevelFromFile()
	{
		string o = Play.Run("startGame", ToLevel + "show Diamond(Clone)\nshow ExitDoor(Clone)\nshow Boulder(Clone)\nshow RatEnemy(Clone)\nshow Miko\nshow SewerEntrance\nshow CenterObject\n" +
			"show exitArrowHelper(Clone)\nstatic GameGUI.required\nstatic GameGUI.timetocomplete\nstatic GameGUI.bronze\nstatic GameGUI.silver\n" +
			"static GameGUI.gold\nstatic GameGUI.dynamite\nstatic GameGUI.hasLight\nstatic GameGUI.hasBubbleBlower\nstatic GameGUI.maxRows\ndraw\n");
		Assert.Contains("scene: GameScene\n", o);
		Assert.Contains("Diamond(Clone): active True, position (-18, 40, 20.2)\n", o);
		Assert.Contains("ExitDoor(Clone): active True, position (-8, 41.5, 20.75)\n", o);
		Assert.Contains("Boulder(Clone): active True, position (-14, 41.01, 20.2)\n", o);
		Assert.Matches(@"RatEnemy\(Clone\): active True, position \(-[\d.]+, 37.5, 20.2\)", o);
		Assert.Contains("Miko: active True, position (-19, 42.3, 20.2)\n", o);
		Assert.Contains("SewerEntrance: active True, position (-19, 41.95, 20.75)\n", o);
		Assert.Contains("CenterObject: active True, position (-13.7, 40, 21)\n", o);
		Assert.Contains("exitArrowHelper(Clone): active True, position (-9, 42, 20.5)\n", o);
		Assert.Contains("GameGUI.required = 4\nGameGUI.timetocomplete = 60\nGameGUI.bronze = 3000\nGameGUI.silver = 5000\nGameGUI.gold = 7000\n" +
			"GameGUI.dynamite = 2\nGameGUI.hasLight = True\nGameGUI.hasBubbleBlower = False\nGameGUI.maxRows = 7\n", o);
		Assert.Contains("text DiamondsText: 0/4\n", o);
		Assert.DoesNotContain("error", o);
	}

	// A level with no file spawns nothing, keeps the defaults and still places the centre; with no dirt
	// the dirt sculpture stays empty and moving doesn't fail.
	[Fact]
	public void MissingLevelFile()
	{
		string o = Play.Run("startGame", "scene GameScene\nframes 2\nshow CenterObject\nshow Diamond(Clone)\nstatic GameGUI.required\n" +
			"axis Horizontal 1\nframes 30\nshow Miko\nshow DynamicDirt\n");
		Assert.Contains("CenterObject: active True, position (-20, 43.5, 21)\n", o);
		Assert.Contains("no object Diamond(Clone)", o);
		Assert.Contains("GameGUI.required = 4\n", o);
		Assert.True(Position(Shows(o, "Miko")[0])[0] > 0);
		Assert.DoesNotContain("MeshFilter", Shows(o, "DynamicDirt")[0]);
		Assert.DoesNotContain("Exception", o);
	}

	// The rules the level rests on: comment lines and unknown keys change nothing; outside the grid
	// (also past a short row's end) is rock and never dirt; the sculptures' own grid mappings; the
	// position format is read the same in every culture.
	[Fact]
	public void GridRulesAndLineParsing()
	{
		GameGUI.required = 4;
		GameGUI.maxColumns = 0;
		GameGUI gui = new GameGUI();
		foreach (string line in new[] { "// required = 9", "colour = red", "gold=6500", "grid = WD", "grid = DDW" })
			gui.processPuzzleLine(line);
		GameGUI.maxRows = gui.gridStrings.Count;
		Assert.Equal(4, GameGUI.required);
		Assert.Equal(6500, GameGUI.gold);
		Assert.Equal(3, GameGUI.maxColumns);
		// W D / D D W: cells inside, past the short first row's end, left, above and below the grid.
		foreach (var (x, y, rock, dirt) in new[] { (0, 0, true, false), (1, 0, false, true), (2, 0, true, false), (2, 1, true, false),
			(0, 1, false, true), (-1, 1, true, false), (0, -1, true, false), (1, 2, true, false) })
		{
			Assert.Equal(rock, gui.isPuzzlePositionRock(x, y));
			Assert.Equal(dirt, gui.isPuzzlePositionDirt(x, y));
		}
		Assert.True(gui.isSculpturePositionDirt(1 + 3, 2 + 3 - 0));
		Assert.False(gui.isSculpturePositionDirt(0 + 3, 2 + 3 - 0));
		Assert.False(gui.isSculpturePositionRock(1 + 10, 43 - 0));
		Assert.True(gui.isSculpturePositionRock(2 + 10, 43 - 1));
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.Equal(new Vector3(1.5f, 2f, -3f), gui.parseVector3FromString("(1.5,2,-3)")); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	// J7: the arrows move the mole (the camera follows); in the open tunnel nothing is dug; down in the
	// dirt it digs, and once it is back up (out of the dirt's box, which the stand-in's OverlapSphere
	// meets) the delayed re-march runs; the rock mesh is built; the timer runs; a restart reloads.
	[Fact]
	public void MoveAndDig()
	{
		string o = Play.Run("startGame", ToLevel + "show DynamicDirt\nshow DynamicRock\naxis Horizontal 1\nframes 20\naxis Horizontal 0\nframes 1\n" +
			"show Miko\nshow Main Camera\nshow DynamicDirt\naxis Vertical -1\nframes 20\naxis Vertical 1\nframes 50\naxis Vertical 0\nframes 2\n" +
			"show DynamicDirt\nshow MikoAnimation\ndraw\nsend Miko Restart\nframes 40\n");
		string[] dirt = Shows(o, "DynamicDirt");
		float[] mole = Position(Shows(o, "Miko")[0]), cam = Position(Shows(o, "Main Camera")[0]);
		Assert.True(mole[0] > -18.5f && mole[1] == 42.3f);
		Assert.True(cam[0] < -15f && cam[1] > 42f);
		Assert.True(Vertices(dirt[0]) > 0);
		Assert.Equal(Vertices(dirt[0]), Vertices(dirt[1]));
		Assert.NotEqual(Vertices(dirt[0]), Vertices(dirt[2]));
		Assert.True(Vertices(Shows(o, "DynamicRock")[0]) > 0);
		Assert.Contains("Animation plays Anim_Fly-Dig", Shows(o, "MikoAnimation")[0]);
		Assert.Matches(@"text TimerText: 0\.[1-9]\d\\n60", o);
		Assert.Equal(2, Regex.Matches(o, "scene: GameScene").Count);
	}

	// J8: each diamond counts once (1000, 1100, 1200... in a run), the star bar passes bronze only above
	// it, the door opens at 4/4 and entering it then wins; before that entering does nothing.
	[Fact]
	public void DiamondsAndExit()
	{
		string o = Play.Run("startGame", ToLevel + "send ExitDoor(Clone) OnTriggerEnter Miko\nsend Diamond(Clone) OnTriggerEnter Miko\n" + Diamond +
			"static GameGUI.gamePlaying\ndraw\n" + Diamond + Diamond + "draw\nshow StarPlane\nshow OpenEffect\n" + Diamond + "draw\n" +
			"show StarPlane\nshow OpenEffect\nshow ExitSewer\nsend ExitDoor(Clone) OnTriggerEnter Miko\nstatic GameGUI.gamePlaying\n" +
			"static GameGUI.showWin\nframes 1\nshow MikoAnimation\n");
		Assert.Contains("GameGUI.gamePlaying = True\n", o);
		Assert.Contains("text DiamondsText: 1/4\n", o);
		Assert.Contains("text ScoreText: Score\\n3300\n", o);
		Assert.Contains("text ScorePopup(Clone): +1000\ntext ScorePopup(Clone): +1100\ntext ScorePopup(Clone): +1200\ntext ScorePopup(Clone): +1300\n", o);
		Assert.Contains("text DiamondsText: 4/4\n", o);
		string[] bar = Shows(o, "StarPlane"), effect = Shows(o, "OpenEffect");
		Assert.Contains("Renderer texture Stars1", bar[0]);
		Assert.Contains("Renderer texture Stars1", bar[1]);
		Assert.Contains("active False", effect[0]);
		Assert.Contains("active True", effect[1]);
		Assert.Contains("Renderer material Green", Shows(o, "ExitSewer")[0]);
		Assert.Contains("GameGUI.gamePlaying = False\nGameGUI.showWin = True\n", o);
		Assert.Contains("Animation plays Anim_Victory_Celebration", Shows(o, "MikoAnimation")[0]);
	}

	// J9: course clear, the speed bonus (60 s * 131), the score counted in by 113 a tick, three stars,
	// both lists saved with 240 entries, epic win; Next saves CourseOn and loads course 1-2.
	[Fact]
	public void EndOfLevel()
	{
		string o = Play.Run("startGame", Win + "frames 150\ndraw\nshow CourseClearText\nframes 60\ndraw\nframes 200\ndraw\nprefs\nshow Star3\nshow EpicWin\nshow NextButton\n" +
			"ui NextButton\nframes 40\nprefs\nstatic GameGUI.globalLevel\n");
		Assert.Contains("text CourseClearText: Course clear!\n", o);
		// draw prints a hidden Text too; the course-clear title is shown only once the win starts it.
		Assert.Contains("Text enabled True", Shows(o, "CourseClearText")[0]);
		Assert.Contains("text FinalPoints: Speed bonus 7860\n", o);
		int step = int.Parse(Regex.Match(o, @"text FinalPoints: Final score (\d+)").Groups[1].Value) - 7860;
		Assert.True(step > 0 && step % 113 == 0);
		Assert.Contains("text FinalPoints: Final points 12460\n", o);
		Assert.Contains("Score_Numbers = 12460," + Zeros(239) + "\n", o);
		Assert.Contains("Star_Numbers = 3," + Zeros(239) + "\n", o);
		Assert.Contains("active True", Shows(o, "Star3")[0]);
		Assert.Contains("Text enabled True", Shows(o, "EpicWin")[0]);
		Assert.Contains("active True", Shows(o, "NextButton")[0]);
		Assert.Contains("CourseOn = 1\n", o);
		Assert.Contains("GameGUI.globalLevel = 1\n", o);
		Assert.Equal(2, Regex.Matches(o, "scene: GameScene").Count);
	}

	// A worse score keeps the saved one (and no epic win); more stars replace fewer.
	[Fact]
	public void ScoreSavedOnlyWhenBetter()
	{
		string o = Play.Run("startGame", Win + "frames 420\nprefs\nshow EpicWin\n",
			prefs: "Current_Version\tfull1.0.2\nStar_Numbers\t2," + Zeros(239) + "\nScore_Numbers\t99999," + Zeros(239) + "\n");
		Assert.Contains("Score_Numbers = 99999," + Zeros(239) + "\n", o);
		Assert.Contains("Star_Numbers = 3," + Zeros(239) + "\n", o);
		Assert.Contains("Text enabled False", Shows(o, "EpicWin")[0]);
	}

	// CFinalMenu: Replay reloads the same course, Back the chapter's level select, Next in chapter 2
	// saves CourseOn2.
	[Theory]
	[InlineData(0, "ReplayButton", "scene: GameScene\n", "GameGUI.globalLevel = 0\n")]
	[InlineData(0, "BackButton", "scene: ChooseLevel1\n", "GameGUI.globalLevel = 0\n")]
	[InlineData(2, "NextButton", "scene: GameScene\n", "CourseOn2 = 1\n")]
	public void FinalMenuButtons(int chapter, string button, string scene, string expected)
	{
		string o = Play.Run("startGame", ToLevel.Replace("ChooseLevel1", "ChooseLevel" + (chapter + 1)) + "ui " + button +
			"\nframes 40\nprefs\nstatic GameGUI.globalLevel\n", prefs: "Chapter\t" + chapter + "\n");
		Assert.Equal(scene, LastScene(o));
		Assert.Contains(expected, o);
	}

	// On the last course (level 39) the final menu hides Next.
	[Fact]
	public void NextHiddenOnLevel39()
	{
		string o = Play.Run("startGame", "scene ChooseLevel1\nframes 5\nui NextPage\nframes 2\nui Button (20)\nframes 40\nstatic GameGUI.globalLevel\n" +
			"send FinalMenu ShowButtons\nshow NextButton\nshow ReplayButton\nshow BackButton\n");
		Assert.Contains("GameGUI.globalLevel = 39\n", o);
		Assert.Contains("active False", Shows(o, "NextButton")[0]);
		Assert.Contains("active True", Shows(o, "ReplayButton")[0]);
		Assert.Contains("active True", Shows(o, "BackButton")[0]);
	}

	// Stars only strictly above bronze, silver, gold; a run with fewer stars than saved saves nothing.
	[Theory]
	[InlineData(3000, 0)]
	[InlineData(3001, 1)]
	[InlineData(5000, 1)]
	[InlineData(5001, 2)]
	[InlineData(7000, 2)]
	[InlineData(7001, 3)]
	public void StarsStrictlyAboveEachThreshold(int points, int stars)
	{
		Engine.Reset();
		PlayerPrefs.SetString("Star_Numbers", "");
		GameGUI.bronze = 3000;
		GameGUI.silver = 5000;
		GameGUI.gold = 7000;
		GameGUI.globalChapter = 1;
		GameGUI.globalLevel = 2;
		GameGUI.finalPoints = points;
		PauseManager.starNumbers.Clear();
		PauseManager.starNumbers.AddRange(Enumerable.Repeat(0, 240));
		PauseManager.starNumbers[42] = 2;
		typeof(PauseManager).GetMethod("SaveStars", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new PauseManager(), null);
		Assert.Equal(stars, GameGUI.starsWon);
		Assert.Equal(Math.Max(2, stars), PauseManager.starNumbers[42]);
		Assert.Equal(stars > 2, PlayerPrefs.GetString("Star_Numbers") != "");
	}

	// The count-up step grows with the HUD score; the speed bonus is the time left * 131.
	[Theory]
	[InlineData(10000, 113)]
	[InlineData(10001, 153)]
	[InlineData(50001, 383)]
	[InlineData(150001, 883)]
	public void CountUpStepSizes(int score, int step)
	{
		Engine.Reset();
		GameHud hud = new GameObject("GameHud", typeof(AudioSource)).AddComponent<GameHud>();
		hud.IncreaseScore(Vector3.zero, score);
		PauseManager pause = new GameObject("PauseManager").AddComponent<PauseManager>();
		pause.gameHud = hud;
		pause.finalPoints = new GameObject("FinalPoints", typeof(RectTransform), typeof(Text)).AddComponent<EffectManager>();
		GameGUI.gameGui = null;
		GameGUI.gamePlaying = false;
		GameGUI.showCourseClear = true;
		UIBlackHole.animating = false;
		typeof(PauseManager).GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pause, null);
		Assert.Equal(step, typeof(PauseManager).GetField("scoreDecrementer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pause));
		Assert.Equal(120 * 131, GameGUI.finalPoints);
	}

	// J10: Cancel shows and hides the pause menu, stops the clock and the countdown sound (running
	// below 12 s) and brings both back; PauseGame/UnPauseGame; the pause screen's music, restart and
	// course menu buttons; going to the background pauses a running game.
	[Fact]
	public void Pause()
	{
		string o = Play.Run("startGame", ToLevel + "frames 4900\nshow GameHud\ntap Cancel\nframes 1\nshow GameHud\nshow PauseMenu\n" +
			"static GameGUI.gamePaused\nstatic UnityEngine.Time.timeScale\ndraw\nframes 30\ndraw\ntap Cancel\nframes 1\nshow GameHud\nshow PauseMenu\n" +
			"static GameGUI.gamePaused\nstatic UnityEngine.Time.timeScale\nsend PauseMenu PauseGame\nstatic UnityEngine.Time.timeScale\n" +
			"send PauseMenu UnPauseGame\nstatic UnityEngine.Time.timeScale\ngui MusicButton\nframes 1\nprefs\nsend GameGUI OnApplicationPause\n" +
			"static GameGUI.escPaused\ngui ReplayButton\nframes 40\ngui ListLevelsButtonSelected\nframes 40\n");
		string[] hud = Shows(o, "GameHud"), menu = Shows(o, "PauseMenu");
		Assert.Contains("AudioSource clip heweeee, playing True", hud[0]);
		Assert.Contains("AudioSource clip heweeee, playing False", hud[1]);
		Assert.Contains("AudioSource clip heweeee, playing True", hud[2]);
		Assert.Contains("SHOW PAUSE MENU\n", o);
		Assert.Contains("HIDE PAUSE MENU\n", o);
		Assert.Contains("Animator [[ShowPauseMenu, True]]", menu[0]);
		Assert.Contains("Animator [[ShowPauseMenu, False]]", menu[1]);
		Assert.Contains("GameGUI.gamePaused = True\nUnityEngine.Time.timeScale = 0\n", o);
		Assert.Contains("GameGUI.gamePaused = False\nUnityEngine.Time.timeScale = 1\nUnityEngine.Time.timeScale = 0\nUnityEngine.Time.timeScale = 1\n", o);
		string[] timer = Regex.Matches(o, @"text TimerText: .*").Select(m => m.Value).ToArray();
		Assert.Equal(timer[0], timer[1]);
		Assert.Contains("MusicOn = 1\n", o);
		Assert.Contains("GameGUI.escPaused = True\n", o);
		Assert.Equal(2, Regex.Matches(o, "scene: GameScene").Count);
		Assert.Equal("scene: ChooseLevel1\n", LastScene(o));
	}
}
