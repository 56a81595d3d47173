// Localization, music and sound, achievements, mesh particles, the sticky-stick demo and
// LanmeZa.Hashtable (J18-J20, J25-J27).
using System;
using System.IO;
using System.Linq;
using StickyStickStuckPackage;
using UnityEngine;
using Xunit;

public class ExtrasTests
{
	// In-process tests start from a fresh engine and an empty PlayerPrefs folder.
	static void Fresh(string prefs = null)
	{
		string dir = Directory.CreateTempSubdirectory("extras").FullName;
		if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Engine.Reset();
	}

	// J18: the title screen reads lang.txt; the chapter select's world title and the course's HUD
	// show that language; "fr" has no folder, so English is used.
	[Theory]
	[InlineData(null, "Underworld", "Course")]
	[InlineData("de", "Unterwelt", "Kurs")]
	[InlineData("fr", "Underworld", "Course")]
	public void TitleAndHudAreLocalized(string lang, string title, string course)
	{
		string o = Play.Run("startGame", "frames 2\nscene ChooseLevel1\nframes 2\ndraw\nui Button (1)\nframes 60\ndraw\n", lang: lang);
		Assert.Contains("text LevelTitle: " + title + "\n", o);
		Assert.Contains("text LevelText: " + course + "\\n1-1\n", o);
	}

	[Fact]
	public void LocalizationParsesAndFallsBack()
	{
		Fresh();
		try
		{
			Localization.setFile("T", "// head = x\n\"a\" = \"A\\nB\"; // tail\n/* \"hidden\" = \"h\"\n*/\n  \"b\"=\"B = C\"");
			Assert.Equal("A\nB", Localization.getLocalizedString("T", "a"));
			Assert.Equal("B = C", Localization.getLocalizedString("T", "b"));
			Assert.Equal("hidden", Localization.getLocalizedString("T", "hidden"));
			Assert.Equal(2, Localization.files["T"].Count);

			// An unknown key comes back as itself; setLanguageCode drops the cached files.
			Assert.Equal("nokey", Localization.getLocalizedString("nokey"));
			// So does a token of a file that the language lacks.
			Assert.Equal("nokey", Localization.getLocalizedString("NoSuchFile", "nokey"));
			// hardLanguage wins over the culture and the system language once the code is unset.
			GamePlay.hardLanguage = "de";
			Localization.setLanguageCode("none");
			Assert.Equal("Kurs", Localization.getLocalizedString("course"));
			Assert.False(Localization.files.ContainsKey("T"));
		}
		finally
		{
			GamePlay.hardLanguage = string.Empty;
			Localization.setLanguageCode("none");
		}
	}

	// J19: the title starts the menu music, kept across scene loads; the title's Submit, the chapter
	// select's Tap, the pause screen's Cancel, Restart and Exit, the final menu's Claps and Back each play
	// a clip; MusicOn/SoundOn 1 mute both (the version is current, so SoundOn is not reset).
	[Theory]
	[InlineData("0", "True")]
	[InlineData("1", "False")]
	public void MusicAndSoundAcrossScenes(string off, string playing)
	{
		const string Heard = "frames 1\nshow SoundEffect\n";
		string o = Play.Run("startGame", "frames 2\ntap Submit\n" + Heard + "scene ChooseLevel1\nframes 29\ntap Cancel\n" + Heard + "show MusicEffect\n" +
			"scene ChooseLevel1\nframes 5\nui Button (1)\nframes 40\ntap Cancel\n" + Heard + "gui ReplayButton\n" + Heard + "frames 40\ntap Cancel\nframes 1\n" +
			"gui ListLevelsButtonSelected\n" + Heard + "frames 40\nui Button (1)\nframes 40\nui ReplayButton\n" + Heard + "frames 40\nui BackButton\n" + Heard,
			prefs: "Current_Version\tfull1.0.2\nMusicOn\t" + off + "\nSoundOn\t" + off + "\n");
		Assert.Contains("MusicEffect._lastMusic = menumusic\n  scale (1, 1, 1)\n  rotation (0, 0, 0)\n  AudioSource clip menumusic, playing " + playing + "\n", o);
		string[] clips = Play.Shows(o, "SoundEffect");
		Assert.Equal(7, clips.Length);
		string[] names = { "yippee", "click", "click", "click", "click", "winning", "click" };
		for (int i = 0; i < clips.Length; i++)
		{
			Assert.Contains("AudioSource clip " + names[i] + ", playing " + playing + "\n", clips[i]);
		}
	}

	[Fact]
	public void SoundAndMusicRules()
	{
		const bool muted = false;
		Fresh();
		SoundEffect.Play(Sound.Click);
		AudioSource sound = SoundEffect.Instance._audio;
		Assert.Equal(("click", 0.7f, !muted), (sound.clip.name, sound.volume, sound.isPlaying));
		// A new sound cuts the one playing.
		sound.time = 0.5f;
		SoundEffect.Play(Sound.Claps);
		Assert.Equal(("winning", 0f, !muted), (sound.clip.name, sound.time, sound.isPlaying));

		// Chapter 4 reuses chapter 1's music; the same music playing is not restarted.
		GameGUI.globalChapter = 4;
		MusicEffect.Play(Music.Game);
		AudioSource music = MusicEffect.Instance._audio;
		Assert.Equal(("gamemusic2", !muted), (music.clip.name, music.isPlaying));
		music.time = 5;
		MusicEffect.Play(Music.Game);
		Assert.Equal(5, music.time);
		MusicEffect.Play(Music.Courses);
		Assert.Equal(("menumusic", !muted), (music.clip.name, music.isPlaying));
		GameGUI.globalChapter = 0;
	}

	// LevelManager's grid in the free build: a chapter's 7 levels fill part of one page.
	[Fact]
	public void FreeBuildGridShowsSevenLevels()
	{
		Fresh();
		(GamePlay.version, GameGUI.globalChapter) = (Version.Free, 0);
		try
		{
			Host.Load("ChooseLevel1");
			Engine.Step();
			LevelManager.showGUI = true;
			Engine.Step();
			Assert.Contains("label: 7", GUI.Drawn);
			Assert.DoesNotContain("label: 8", GUI.Drawn);
		}
		finally
		{
			(GamePlay.version, LevelManager.showGUI, LevelManager.maxSubLevels) = (Version.full, false, new[] { 20, 20, 20, 20, 20, 20 });
		}
	}

	// J20: the achievements scene lists the titles, locked, and goes back to MainMenu on Cancel or its button.
	[Fact]
	public void AchievementsPanel()
	{
		string o = Play.Run("Achievements", "frames 2\ndraw\nshow Logo (15)\ntap Cancel\nframes 40\nscene Achievements\nframes 2\nui CloseButton\nframes 40\n");
		Assert.Contains("text Title (15): ACH_014\n", o);
		Assert.Contains("Image enabled True, sprite Locked,", o);
		Assert.Equal(2, o.Split("scene: MainMenu").Length - 1);
	}

	// Three stars in every course of the chapter award achievement 10 + chapter at the end of a course.
	[Theory]
	[InlineData(40, true)]
	[InlineData(39, false)]
	public void ChapterOfThreeStarsUnlocks(int threeStars, bool award)
	{
		string stars = string.Join(",", Enumerable.Range(0, 240).Select(i => i < threeStars ? 3 : 0));
		string o = Play.Course(1, string.Concat(Enumerable.Repeat("send Diamond(Clone) OnTriggerEnter Miko\nframes 10\n", 4))
			+ "send ExitDoor(Clone) OnTriggerEnter Miko\nframes 900\ndraw\n", prefs: "Current_Version\tfull1.0.2\nStar_Numbers\t" + stars + "\n");
		Assert.Contains("FinalPoints: Final points", o);
		Assert.Equal(award, o.Contains("Unlock Achievement: 10\n"));
	}

	[Fact]
	public void AchievementsShowLockedAndUnlocked()
	{
		Fresh();
		GameGUI.loadedAchievements[0] = "ACH_003";
		GameGUI.loadedAchievements[1] = "ACH_999";
		try
		{
			Host.Load("Achievements");
			Engine.Step();
			UnityEngine.UI.Image[] img = UnityEngine.Object.FindObjectOfType<populateAchievements>().acImg;
			Assert.Equal("ACH_003", img[3].sprite.name);
			Assert.All(img.Where((_, i) => i != 3), i => Assert.Equal("Locked", i.sprite.name));
		}
		finally
		{
			GameGUI.loadedAchievements = new string[15];
		}
	}

	// J25: two meshes make one particle object sized by the larger; Add appends a state.
	[Fact]
	public void MeshParticlesScene()
	{
		string o = Play.Run("MeshParticles", "frames 2\nstatic PlaygroundC.particlesQuantity\n");
		Assert.Contains("particles: 8\n", o);
		Assert.Contains("state State 0: [(0, 0, 0), (1, 0, 0), (0, 1, 0), (1, 1, 0), (0, 0, 1), (1, 0, 1), (0, 1, 1), (1, 1, 1)] colour 255,0,0\n", o);
		Assert.Contains("state State 1: [(0, 2, 0), (1, 2, 0), (0, 3, 0), (1, 3, 0)] colour 0,255,0\n", o);
		Assert.Contains("state Half quad: [(1, 0, 0), (1.5, 0, 0), (1, 0.5, 0), (1.5, 0.5, 0)] colour 255,255,255\n", o);
		Assert.Contains("PlaygroundC.particlesQuantity = 1\n", o);
	}

	[Fact]
	public void PlaygroundCacheCloneCopiesEveryArray()
	{
		var cache = new PlaygroundCache();
		var arrays = typeof(PlaygroundCache).GetFields().Where(f => f.FieldType.IsArray).ToArray();
		foreach (var f in arrays) f.SetValue(cache, Array.CreateInstance(f.FieldType.GetElementType(), 2));
		PlaygroundCache copy = cache.Clone();
		foreach (var f in arrays)
		{
			var a = (Array)f.GetValue(cache);
			var b = (Array)f.GetValue(copy);
			Assert.True(b != null && b != a && b.Length == 2, f.Name);
		}
	}

	// J26: PLAY starts the demo's time; the arrows move the stickman, the rope and the camera follow;
	// Jump shoots one arrow per bow animation (a press while it plays does nothing), also when pressed
	// in a frame with no physics step, removed after arrowLife seconds; a press after the animation
	// shoots the next.
	[Fact]
	public void StickyStickDemo()
	{
		string o = Play.Run("StickyStick", "frames 2\ndraw\naxis Horizontal 1\nframes 10\nshow Stickman\ngui PLAY\nframes 3\nstatic UnityEngine.Time.timeScale\ndraw\n" +
			"frames 65\nshow Stickman\nshow RopePoint1\nshow Main Camera\ntap Jump\nframes 2\nshow Arrow(Clone)\nframes 30\ntap Jump\nframes 1780\nshow Arrow(Clone)\ntap Jump\nframes 1\nshow Arrow(Clone)\n");
		Assert.Contains("label: PLAY starts the demo\nlabel: Arrows move, Jump shoots\nslider: 0\nbutton: PLAY\n", o);
		Assert.Contains("Stickman: active True, position (0, 0, 0)", o);
		Assert.Contains("UnityEngine.Time.timeScale = 1\nlabel: PLAY starts the demo\nlabel: Arrows move, Jump shoots\nslider: 1\nStickman: active", o);
		Assert.Matches(@"Stickman: active True, position \([1-9][0-9.]*, ", o);
		// The rope's first point hangs from the stickman; the camera turns to him.
		Assert.Matches(@"RopePoint1: active True, position (\([^)]*\))\n.*\n.*\n  LineRenderer on \[\1, \(1, 2, 0\), \(2, 3, 0\)\]", o);
		Assert.Matches(@"CamLookAtObject.lookAtGameObject = Stickman\n.*\n  rotation \([0-9.]+, [1-9]", o);
		Assert.Matches(@"Arrow\(Clone\): active True, position \([0-9.]+, -?[0-9.]+, 0\.[1-9]", o);
		Assert.Contains("error: show Arrow(Clone): no object Arrow(Clone)\nArrow(Clone): active True", o);
	}

	// The arrow's StickyStickStuck sticks each body once, and still sticks after PlayerMove's drop
	// (CleanUp, disabled), as the carry sphere's next grab needs.
	[Fact]
	public void StickyStickStuckSticksOncePerBody()
	{
		Fresh();
		Host.Load("StickyStick");
		foreach (string c in new[] { "gui PLAY", "frames 3", "tap Jump", "frames 1" }) Host.Command(c);
		GameObject man = GameObject.Find("Stickman");
		GameObject arrow = GameObject.Find("Arrow(Clone)");
		StickyStickStuck sticky = arrow.GetComponent<StickyStickStuck>();
		arrow.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Main Camera")));
		Assert.False(sticky.IsCarryingItems());
		arrow.SendMessage("OnCollisionEnter", new Collision(man));
		arrow.SendMessage("OnCollisionEnter", new Collision(man));
		Assert.Single(arrow.GetComponents<FixedJoint>());
		Assert.True(sticky.IsCarryingItems());
		sticky.CleanUp();
		sticky.enabled = false;
		Engine.Step();
		Assert.False(sticky.IsCarryingItems());
		Assert.Empty(arrow.GetComponents<FixedJoint>());
		arrow.SendMessage("OnCollisionEnter", new Collision(man));
		Assert.True(sticky.IsCarryingItems());
	}

	// J27: Clone is shallow, Contains checks keys, the enumerator walks every entry.
	[Fact]
	public void LanmeZaHashtable()
	{
		var value = new object();
		var table = new LanmeZa.Hashtable { ["a"] = value, [2] = "two" };
		LanmeZa.Hashtable copy = table.Clone();
		copy["c"] = 3;
		Assert.Same(value, copy["a"]);
		Assert.Equal(2, table.Count);
		Assert.True(table.Contains(2));
		Assert.False(table.Contains("two"));
		var seen = new System.Collections.Generic.List<string>();
		LanmeZa.Hashtable.HashtableEnumerator e = copy.GetHashtableEnumerator();
		while (e.MoveNext())
		{
			Assert.Equal(e.Key, e.Entry.Key);
			Assert.Equal(e.Entry, e.Current);
			seen.Add(e.Key + "=" + (e.Entry.Value == value ? "v" : e.Value));
		}
		Assert.Equal(new[] { "2=two", "a=v", "c=3" }, seen.OrderBy(s => s));
	}
}
