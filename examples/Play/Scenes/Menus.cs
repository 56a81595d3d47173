// The menu scenes: title (startGame, MainMenu), intro, chapter and level select, loading, achievements.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// main: the title again (MainMenu), which sends a game not started through startGame there.
	static void Title(bool main)
	{
		// Cam(name, true) tags this camera "MainCamera", so Camera.main resolves to it. Its
		// Vibration is also passed on to the play button further down.
		GameObject cam = Cam("Main Camera", true);
		Vibration vibration = cam.AddComponent<Vibration>();
		// GotoStartScene is added only when building MainMenu (main true). The startGame build
		// leaves it out.
		if (main) Make("GotoStartScene", typeof(GotoStartScene));
		Make("StartMusic", typeof(StartMusic));
		// This second camera is not tagged. The play button receives it as titleCamera.
		GameObject titleCamera = Cam("TitleCamera", false);
		RotateHoleImage hole = Make<RotateHoleImage>("HoleImage", typeof(MeshRenderer));
		// Many(4, …) yields four 4×4 textures named Hole0 through Hole3, indexed from 0.
		hole.textures = Many(4, i => (Texture)Tex("Hole" + i));
		// Off() deactivates the plane before the builder returns. The play button still keeps a
		// reference to it.
		GameObject holePlane = Make("HolePlane", typeof(MeshRenderer)).Off();
		PlayMoleFall mole = Make<PlayMoleFall>("Mole", typeof(Animation)).At(0, 1, 0);
		// PlayButton is not among the listed types, so Make<T> adds it after the renderer and the
		// collider.
		PlayButton play = Make<PlayButton>("PlayButton", typeof(MeshRenderer), typeof(BoxCollider));
		play.rotateHoleImage = hole;
		play.vibration = vibration;
		// The black hole is a separate root UI object, not a child of the button.
		play.blackHole = Make<UIBlackHole>("BlackHole", typeof(RectTransform), typeof(Image));
		play.titleCamera = titleCamera;
		play.holePlane = holePlane;
		play.playMoleFall = mole;
		Make("GotoWeb", typeof(MeshRenderer), typeof(BoxCollider), typeof(GotoWeb));
	}

	// The game scene with the intro level, the flight down the shaft and the intro's own actors.
	static void Intro()
	{
		GameGUI gui = GameScene(true);
		// PlayerMove must already be on gui.miko when GameScene returns, because its
		// playerAnimation is copied straight into the new IntroController.
		gui.miko.AddComponent<IntroController>().playerAnimation = gui.miko.GetComponent<PlayerMove>().playerAnimation;
		CIntroScene cIntro = Make<CIntroScene>("IntroCanvas");
		// The method group binds to cIntro, so the button's onClick calls this instance's handler.
		// Off() then hides the button.
		cIntro.IntroButton = UiButton("IntroButton", cIntro.IntroButton_Pressed).Off();
		cIntro.JBImage = Make("JBImage", typeof(RectTransform), typeof(Image)).Off();
		// The alligator and the skunk share height and depth and stand 3 units apart along x.
		Make("Alligator", typeof(Animation), typeof(AlligatorSceneAnim)).At(-16, 38, 20.2f);
		Make("Skunk", typeof(Animation), typeof(SkunkSceneAnim)).At(-13, 38, 20.2f);
	}

	/// <summary>
	/// chapter counts from 0: the ChooseLevel1 entry passes 0 and ChooseLevel6 passes 5.
	/// </summary>
	static void ChooseLevel(int chapter)
	{
		Cam("Main Camera", true).At(0, 0, -10);
		Camera menuCamera = Cam("MenuCamera", false).At(0, 0, -10).GetComponent<Camera>();
		Make("EventSystem", typeof(EventSystem));
		// One EffectManager is shared by SetWorldName here and by the landing mole below as
		// m_leveltitle_effect.
		EffectManager title = Make<EffectManager>("LevelTitle", typeof(RectTransform), typeof(Text));
		SetWorldName world = Make<SetWorldName>("WorldName");
		world.effectManager = title;
		world.worldNumber = chapter;

		GameObject Button3D<T>(string name, float x, float y) where T : MonoBehaviour
		{
			GameObject go = Make(name, typeof(MeshRenderer), typeof(BoxCollider), typeof(T)).At(x, y, 0);
			// Type.GetField finds public fields only. Every T used here must declare a public
			// menuCamera field that accepts a Camera; otherwise GetField returns null and SetValue
			// throws.
			typeof(T).GetField("menuCamera").SetValue(go.GetComponent<T>(), menuCamera);
			return go;
		}
		GameObject home = Button3D<ReturnToMainMenu>("HomeButton", -4, 3);
		GameObject next = Button3D<NextLevelButton>("NextButton", 4, 0);
		GameObject previous = Button3D<PreviousLevelButton>("PreviousButton", -4, 0);
		Button3D<LevelGroupButton>("LevelGroupButton", 4, -2);
		CChooseLevel choose = Make<CChooseLevel>("ChooseLevel");
		choose.HomeButton = home;
		// All three buttons stay in the scene, but CChooseLevel gets null at the ends. For chapter
		// 0, NextButton is next and PreviousButton is null; for chapter 5, NextButton is null.
		choose.NextButton = chapter < 5 ? next : null;
		choose.PreviousButton = chapter > 0 ? previous : null;

		CSubLevels sub = Make<CSubLevels>("SubLevels");
		// Names are 1-based while level is 0-based: "Button (1)" gets level 0 and "Button (20)"
		// gets level 19.
		SubLevelButton[] levels = Many(20, i =>
		{
			// The null onClick makes Wire add nothing. The listener can only be added once the
			// SubLevelButton exists, because the method group needs that instance.
			GameObject b = UiButton("Button (" + (i + 1) + ")", null);
			SubLevelButton s = b.AddComponent<SubLevelButton>();
			s.btn = b.GetComponent<UnityEngine.UI.Button>();
			s.btn.onClick.AddListener(s.Button_Pressed);
			s.level = i;
			s.txtNumber = UiText("Number (" + (i + 1) + ")", b);
			s.txtScore = UiText("Score (" + (i + 1) + ")", b);
			s.imgStars = Child(b, "Stars (" + (i + 1) + ")", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
			// Each diamond is a root object, not a child of its button.
			s.lvlDiamond = Make<LevelDiamond>("Diamond (" + (i + 1) + ")", typeof(MeshRenderer));
			// The select and deselect delegates forward the button's selection to this
			// SubLevelButton.
			SelectEvents events = b.AddComponent<SelectEvents>();
			events.select = s.ButtonSelected;
			events.deselect = s.ButtonDeselected;
			return s;
		});
		// These arrays line up with levels by index, so Buttons_Numbers[i] is the text of level i.
		sub.Buttons_Numbers = Many(20, i => levels[i].txtNumber);
		sub.Buttons_Scores = Many(20, i => levels[i].txtScore);
		sub.Buttons_Stars = Many(20, i => levels[i].imgStars);
		sub.Stars0 = Spr("Stars0");
		sub.Stars1 = Spr("Stars1");
		sub.Stars2 = Spr("Stars2");
		sub.Stars3 = Spr("Stars3");
		sub.button1 = levels[0].btn;
		sub.NextPageButton = UiButton("NextPage", sub.NextPageButton_Pressed);
		// This must follow the previous line. The text is made as a child of sub.NextPageButton,
		// which would still be unset before it.
		sub.NextPageText = UiText("NextPageText", sub.NextPageButton);

		MoleLandingInLevel mole = Make<MoleLandingInLevel>("Mole", typeof(Rigidbody), typeof(Animation)).At(0, 10, 0);
		mole.menuCamera = menuCamera.gameObject;
		mole.m_leveltitle_effect = title;
		mole.diamonds = Many(20, i => levels[i].lvlDiamond.gameObject);
		mole.buttons = Many(20, i => levels[i].gameObject);
		mole.otherButtons = new[] { sub.NextPageButton };
		// An empty array rather than null: the mole is given no joystick images.
		mole.joystickImages = new GameObject[0];
		mole.button1 = levels[0].btn;

		// starIcons[0] is StarOn and starIcons[1] is StarOff.
		Make<LevelManager>("LevelManager").starIcons = new[] { Tex("StarOn"), Tex("StarOff") };
	}

	static void LoadingScene()
	{
		Make("Loading", typeof(Loading));
	}

	// A press-any-key screen before the loading screen.
	static void PressAnyKey()
	{
		Cam("Main Camera", true);
		Make("LoadLevel", typeof(LoadLevel));
	}

	// The editor's event trigger on a level button: the EventSystem's selection calls its handlers.
	class SelectEvents : MonoBehaviour
	{
		internal UnityAction select, deselect;
		/// <summary>
		/// The delegates are called without a null check. Both must be set before selection, as
		/// ChooseLevel does for each level button.
		/// </summary>
		void OnSelect() => select();
		void OnDeselect() => deselect();
	}

	static void Achievements()
	{
		// The platform's achievement list (ids, titles, logos) as the plug-in would have filled it.
		for (int i = 0; i < 15; i++)
		{
			// Only empty slots are filled, and the id comes first because the title and the logo
			// are derived from it. For example, i = 7 with nothing stored gives "ACH_007", a title
			// of "ACH_007" and a texture of that name. The three arrays need at least 15 entries.
			GameGUI.achievementsID[i] = GameGUI.achievementsID[i] ?? "ACH_" + i.ToString("000");
			GameGUI.achievementsTitles[i] = GameGUI.achievementsTitles[i] ?? GameGUI.achievementsID[i];
			GameGUI.achievementsLogo[i] = GameGUI.achievementsLogo[i] ?? Tex(GameGUI.achievementsID[i]);
		}
		Cam("Main Camera", true);
		Make("EventSystem", typeof(EventSystem));
		populateAchievements list = Make<populateAchievements>("Achievements");
		// Titles and logos are root objects, index-aligned so that acText[i] and acImg[i] describe
		// achievement i.
		list.acText = Many(15, i => UiText("Title (" + (i + 1) + ")"));
		list.acImg = Many(15, i => Make<Image>("Logo (" + (i + 1) + ")", typeof(RectTransform)));
		list.achievementLocked = Spr("Locked");
		// The close handler sits on the list's own object. The close button's onClick calls it.
		closeAchievementsPanel close = list.gameObject.AddComponent<closeAchievementsPanel>();
		UiButton("CloseButton", close.CloseButton_Pressed);
	}
}
