// The menus (J1-J5): title screen, intro, chapter select, level select and loading, played
// through examples/Play.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Play;

public class MenuTests
{
	static int Count(string o, string s) => Regex.Matches(o, Regex.Escape(s)).Count;

	const string Cyan = "color RGBA(0.000, 1.000, 1.000, 1.000)";

	// Star_Numbers and Score_Numbers for all 240 levels, saved by this version.
	static string Saved(string version) => "Current_Version\t" + version + "\nStar_Numbers\t" + string.Join(",", Enumerable.Range(0, 240).Select(i => i % 4)) +
		"\nScore_Numbers\t" + string.Join(",", Enumerable.Range(0, 240).Select(i => i * 10)) + "\n";

	// J1: the title keeps chapter 5 and saves 6 as 0, reads the language, starts the music; Submit
	// (pressed twice) or a click plays its sound, turns the hole, drops the mole, closes the black hole and loads the
	// intro once, within 4.1 s.
	[Theory]
	[InlineData("tap Submit", "tap Submit", 5, 5)]
	[InlineData("click PlayButton", "tap Submit", 6, 0)]
	public void TitleScreen(string start, string again, int stored, int chapter)
	{
		string o = Play.Run("startGame", "prefs\nstatic GamePlay.hardLanguage\nshow MusicEffect\nshow BlackHole\n" + start +
			"\nframes 1\nshow SoundEffect\nframes 99\nshow HoleImage\nshow Mole\n" + again + "\nframes 30\nshow HoleImage\nshow Mole\nstatic UIBlackHole.animating\n" +
			"frames 100\nshow BlackHole\nstatic UIBlackHole.animating\nclick GotoWeb\nframes 16\n", prefs: "Chapter\t" + stored + "\n", lang: "en\nde\n");
		Assert.Contains("Chapter = " + chapter + "\n", o);
		Assert.Contains("GamePlay.hardLanguage = de\n", o);
		Assert.Contains("AudioSource clip menumusic, playing True", Shows(o, "MusicEffect")[0]);
		Assert.Contains("AudioSource clip yippee, playing True", Shows(o, "SoundEffect")[0]);
		string[] hole = Shows(o, "HoleImage"), mole = Shows(o, "Mole"), black = Shows(o, "BlackHole");
		Assert.Contains("Renderer texture Hole0", hole[0]);
		Assert.Contains("Renderer texture Hole3", hole[1]);
		Assert.Contains("Animation plays Anim_Victory_Celebration_001", mole[0]);
		Assert.Equal(1f, Position(mole[0])[1]);
		Assert.True(Position(mole[1])[1] < 0);
		Assert.Contains("scale (0, 0, 0)", black[0]);
		Assert.Contains("UIBlackHole.animating = True\n", o);
		Assert.Contains("scale (1, 1, 1)", black[1]);
		Assert.Contains("UIBlackHole.animating = False\n", o);
		Assert.Contains("OpenURL: http://www.gamestudio.example/index.php/products/win8apps\nscene: IntroScene\n", o);
		Assert.Equal(1, Count(o, "scene: IntroScene"));
	}

	// J2: the fly animation at 4.3 s, the fidget cycles, the intro button once the instructions are
	// drawn, and two presses that load the chapter's level select once.
	[Fact]
	public void Intro()
	{
		string o = Play.Run("startGame", "scene IntroScene\nframes 1\nshow MikoAnimation\nshow Alligator\nshow Skunk\nframes 240\nshow Alligator\nshow Skunk\n" +
			"frames 20\nshow MikoAnimation\nframes 110\nshow Alligator\nshow Skunk\nshow IntroButton\nsend ShowInstructions(Clone) OnTriggerEnter Miko\n" +
			"frames 2\nshow IntroButton\nui IntroButton\nui IntroButton\nframes 60\n", prefs: "Chapter\t3\n");
		string[] miko = Shows(o, "MikoAnimation"), alligator = Shows(o, "Alligator"), skunk = Shows(o, "Skunk"), button = Shows(o, "IntroButton");
		Assert.Contains("Animation plays Anim_Fly_Down_001", miko[0]);
		Assert.Contains("Animation plays Anim_Fly_Horizontal_001", miko[1]);
		foreach (string[] anim in new[] { alligator, skunk })
		{
			Assert.Contains("Animation plays Fidget_001", anim[0]);
			Assert.Contains("Animation plays Idle_001", anim[1]);
			Assert.Contains("Animation plays Fidget_002", anim[2]);
		}
		Assert.Contains("active False", button[0]);
		Assert.Contains("active True", button[1]);
		Assert.Equal(1, Count(o, "scene: ChooseLevel"));
		Assert.Contains("scene: ChooseLevel4\n", o);
	}

	// J2: without a press the intro moves on at 22 s.
	[Fact]
	public void IntroEndsAt22Seconds()
	{
		string o = Play.Run("startGame", "scene IntroScene\nframes 1315\nstatic GameGUI.globalChapter\nframes 10\n");
		Assert.Contains("GameGUI.globalChapter = 0\nscene: ChooseLevel1\n", o);
	}

	// J3: the menu shows 1 s after the mole passes y 5.5, titled in German; the 3D buttons are
	// pinned to the screen edges; joystick 5 and the Next button go on a chapter, Cancel home.
	[Fact]
	public void ChapterSelect()
	{
		string o = Play.Run("startGame", "scene ChooseLevel1\nframes 50\nshow Mole\nshow MenuCamera\nframes 60\nshow Mole\nshow MenuCamera\nframes 14\n" +
			"show MenuCamera\nshow LevelTitle\ndraw\nshow NextButton\nshow PreviousButton\nshow HomeButton\nshow LevelGroupButton\ntap JoystickButton5\nframes 40\nprefs\n" +
			"frames 130\nshow PreviousButton\nclick NextButton\nprefs\ntap Cancel\nframes 40\n", lang: "de");
		string[] mole = Shows(o, "Mole"), cam = Shows(o, "MenuCamera"), previous = Shows(o, "PreviousButton");
		Assert.True(Position(mole[0])[1] > 5.5f && Position(mole[1])[1] < 5.5f);
		Assert.Contains("active False", cam[0]);
		Assert.Contains("active False", cam[1]);
		Assert.Contains("active True", cam[2]);
		Assert.Contains("Text enabled True", Shows(o, "LevelTitle")[0]);
		Assert.Contains("text LevelTitle: Unterwelt\n", o);
		Assert.Contains("position (-7.64, 0, 0)", Shows(o, "NextButton")[0]);
		Assert.Contains("position (9.184, -2, 0)", Shows(o, "LevelGroupButton")[0]);
		Assert.Contains("active False", previous[0]);
		Assert.Contains("active True", Shows(o, "HomeButton")[0]);
		Assert.Contains("active True, position (-9.238, 0, 0)", previous[1]);
		Assert.Contains("scene: ChooseLevel2\n", o);
		Assert.Contains("Chapter = 1\n", o);
		Assert.Contains("scene: ChooseLevel3\n", o);
		Assert.Contains("Chapter = 2\n", o);
		Assert.EndsWith("scene: MainMenu\nde\n", o);
	}

	// J4: the chapter's saved stars and scores on page two (last played level 25), a page flip and a
	// second one inside 0.8 s, LevelManager's grid and its switch, and a level of page two played.
	[Fact]
	public void LevelSelect()
	{
		string o = Play.Run("startGame", "scene ChooseLevel2\nframes 130\nstatic CSubLevels.activePage\ndraw\nshow Stars (3)\nshow Stars (6)\n" +
			"tap JoystickButton3\nframes 10\ntap JoystickButton3\nframes 1\nstatic CSubLevels.activePage\ndraw\nframes 50\ntap JoystickButton3\ngui 1-20\nframes 2\n" +
			"static CSubLevels.activePage\ndraw\nui Button (3)\nstatic GameGUI.globalLevel\nframes 40\n",
			prefs: "Chapter\t1\nLastPlayedWorld1\t25\n" + Saved("full1.0.2"));
		string[] page = o.Split("CSubLevels.activePage = ");
		Assert.StartsWith("2\n", page[1]);
		Assert.Contains("text Number (1): 21\ntext Score (1): 600\n", page[1]);
		Assert.Contains("text Number (20): 40\ntext Score (20): 790\ntext NextPageText: 1 - 20\n", page[1]);
		Assert.Contains("label: 600\nlabel: 21\n", page[1]);
		Assert.Contains("button: 1-20\n", page[1]);
		Assert.Contains("sprite Stars2", Shows(o, "Stars (3)")[0]);
		Assert.Contains(Cyan, Shows(o, "Stars (6)")[0]);
		Assert.StartsWith("1\n", page[2]);
		Assert.Contains("text Number (1): 1\ntext Score (1): 400\n", page[2]);
		Assert.StartsWith("2\n", page[3]);
		Assert.Contains("label: 400\nlabel: 1\n", page[3]);
		Assert.Contains("button: 21-40\n", page[3]);
		Assert.Contains("GameGUI.globalLevel = 22\n", o);
		Assert.Contains("scene: GameScene\n", o);
	}

	// J5: any key loads Loading; its bar rises to full, then GameScene loads once.
	[Fact]
	public void Loading()
	{
		string o = Play.Run("LoadLevel", "frames 2\ntap Space\n" + string.Concat(Enumerable.Repeat("frames 1\ndraw\n", 45)));
		float[] size = Regex.Matches(o, @"scrollbar: 0, size ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		Assert.Equal(1, Count(o, "scene: Loading\n"));
		Assert.Equal(1, Count(o, "scene: GameScene\n"));
		Assert.True(size.Length > 30 && size.Zip(size.Skip(1)).All(p => p.Second > p.First || p.Second == 0 && p.First == 0));
		Assert.Equal(1f, size.Last());
	}

	// StartMusic: a chapter outside 0..5 becomes 0 and is saved; the last lang.txt line longer than
	// one character is the language; without lang.txt it says so.
	[Theory]
	[InlineData("-1", "fr\nde\nx\n", "0", "de")]
	[InlineData("4", null, "4", "")]
	public void StartMusicRules(string stored, string lang, string chapter, string language)
	{
		string o = Play.Run("startGame", "prefs\nstatic GamePlay.hardLanguage\n", prefs: "Chapter\t" + stored + "\n", lang: lang);
		Assert.Contains("Chapter = " + chapter + "\nGamePlay.hardLanguage = " + language + "\n", o);
		Assert.Equal(lang == null, o.Contains("lang.txt not found or not readable"));
	}

	// A game not started through startGame goes there first; once started it stays.
	[Theory]
	[InlineData("MainMenu")]
	[InlineData("GameScene")]
	public void UnstartedGameGoesToTitle(string scene)
	{
		string o = Play.Run(scene, "frames 1\nscene " + scene + "\nframes 1\n");
		Assert.StartsWith("scene: " + scene + "\nscene: startGame\n", o);
		Assert.Equal(1, Count(o, "scene: startGame"));
		Assert.Equal(2, Count(o, "scene: " + scene + "\n"));
	}

	// The last played level picks the page and the selected button (page two counts from 21); a
	// level button plays page*20 + its index.
	[Theory]
	[InlineData(3, 4, "Button (1)", 0)]
	[InlineData(20, 1, "Button (1)", 20)]
	public void LastPlayedLevelAndPages(int last, int selected, string button, int level)
	{
		string o = Play.Run("startGame", "scene ChooseLevel1\nframes 130\nshow Stars (" + selected + ")\nui " + button + "\nstatic GameGUI.globalLevel\n",
			prefs: "LastPlayedWorld0\t" + last + "\n");
		Assert.Contains(Cyan, Shows(o, "Stars (" + selected + ")")[0]);
		Assert.Contains("GameGUI.globalLevel = " + level + "\n", o);
	}

	// A new version string wipes the saved stars and shows the page empty.
	[Fact]
	public void NewVersionWipesStars()
	{
		string o = Play.Run("startGame", "scene ChooseLevel1\nframes 130\ndraw\nshow Stars (2)\nprefs\n", prefs: Saved("full1.0.1"));
		Assert.Contains("text Number (2): 2\ntext Score (2): 0\n", o);
		Assert.Contains("sprite Stars0", Shows(o, "Stars (2)")[0]);
		Assert.Contains("Current_Version = full1.0.2\n", o);
		Assert.Contains("Star_Numbers = \n", o);
		Assert.Contains("Score_Numbers = \n", o);
		Assert.Contains("SoundOn = 0\n", o);
	}
}
