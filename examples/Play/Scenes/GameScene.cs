// The game scene: GameGUI with the level's prefabs, the mole, camera, HUD, menus, tools and the
// dirt and rock sculptures. The intro scene is this scene with GameGUI.introScene set.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The game without the intro flag; the GameGUI it returns is dropped.
	/// </summary>
	static void Game() => GameScene(false);

	/// <summary>
	/// Builds and links the game's objects in dependency order: the HUD camera before Hud, the
	/// player before what points at it (camera follow, tools, sculptors), GameHud before
	/// PauseManager, and the level templates last; GameGUI is returned with introScene already set.
	/// </summary>
	public static GameGUI GameScene(bool intro)
	{
		GameObject cam = Cam("Main Camera", true).At(-15, 38, 15);
		// Its target and offset wait until the player exists.
		CameraFollow follow = cam.AddComponent<CameraFollow>();
		// One HUD camera serves both GameHud.menuCamera and, as its GameObject,
		// PauseManager.menuCamera.
		Camera hudCamera = Cam("HudCamera", false).At(0, 0, -10).GetComponent<Camera>();
		Make("EventSystem", typeof(EventSystem));
		GameGUI gui = Make<GameGUI>("GameGUI");
		gui.introScene = intro;
		gui.mainCamera = cam.GetComponent<Camera>();
		gui.directionalLight = Make<Light>("Directional Light");
		// The light GameGUI holds is also the one SetDirectionalLightColor is given.
		gui.directionalLight.gameObject.AddComponent<SetDirectionalLightColor>().directionalLight = gui.directionalLight;
		// Six materials, Background1 to Background6 (i + 1).
		Make<SetGameBackgroundMaterials>("Background", typeof(MeshRenderer)).At(-10, 35, 22).backgroundMaterials = Many(6, i => Mat("Background" + (i + 1)));
		gui.centerObject = Make("CenterObject");
		gui.sewerEntrance = Make("SewerEntrance", typeof(MeshRenderer));
		gui.water = Make("Water", typeof(MeshRenderer)).Off();

		PlayerMove player = Player();
		gui.miko = player.gameObject;
		follow.target = gui.miko.transform;
		// Half a unit up and 4 units back along z from the mole.
		follow.targetOffset = new Vector3(0, 0.5f, -4);
		player.cameraFollow = follow;
		// The chained assignment gives the player and GameGUI the same GameHud.
		player.gameHud = gui.gameHud = Hud(hudCamera);

		player.dynamicRockSculpting = Make<DynamicRockSculpting>("DynamicRock", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider)).At(-30, 0, 17.2f);
		// Rock1 to Rock6 for the sculpture; the rock grid is 64 by 48.
		player.dynamicRockSculpting.gameObject.Tag("Rock").AddComponent<SetRockSculptureMaterials>().sculptureMaterials = Many(6, i => Mat("Rock" + (i + 1)));
		player.dynamicRockSculpting.gameGUI = gui;
		player.dynamicRockSculpting.sizex = 64;
		player.dynamicRockSculpting.sizey = 48;
		// The dirt takes the same GameGUI as the rock but Tag("Sculptable") instead of
		// Tag("Rock").
		player.dynamicDirtSculpting = Make<DynamicDirtSculpting>("DynamicDirt", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
		player.dynamicDirtSculpting.gameObject.Tag("Sculptable");
		player.dynamicDirtSculpting.gameGUI = gui;
		player.fadePlane = Make<FadePlane>("FadePlane", typeof(MeshRenderer));

		// The tool manager shares the follow camera, player, mole and center object with GameGUI,
		// so both act on the same objects.
		ToolManager tools = player.toolManager = Make<ToolManager>("ToolManager");
		tools.cameraFollow = follow;
		tools.playerMove = player;
		tools.miko = gui.miko;
		tools.centerObject = gui.centerObject;
		tools.CrossHairTexture = Tex("CrossHair");
		Gadgets(tools);

		PauseManager pause = Make<PauseManager>("PauseManager");
		pause.gameHud = gui.gameHud;
		pause.blackHole = Make<UIBlackHole>("BlackHole", typeof(RectTransform), typeof(Image));
		pause.menuCamera = hudCamera.gameObject;
		// Effect numbers 0 and 1 get a SetEffectText; FinalPoints passes -1 and gets none.
		pause.courseClearText = Effect("CourseClearText", 0);
		pause.finalPoints = Effect("FinalPoints", -1);
		pause.epicWin = Effect("EpicWin", 1);
		pause.star1 = Make("Star1", typeof(MeshRenderer)).Off();
		pause.star2 = Make("Star2", typeof(MeshRenderer)).Off();
		pause.star3 = Make("Star3", typeof(MeshRenderer)).Off();
		pause.boxBg = Tex("BoxBg");
		CPauseMenu pauseMenu = Make<CPauseMenu>("PauseMenu", typeof(Animator));
		// The Animator is the one added on the menu's own object.
		pauseMenu.pmAnimator = pauseMenu.GetComponent<Animator>();
		CFinalMenu final = Make<CFinalMenu>("FinalMenu");
		// Each final-menu button is wired to its own handler on the same CFinalMenu.
		final.NextButton = UiButton("NextButton", final.NextButton_Pressed).Off();
		final.ReplayButton = UiButton("ReplayButton", final.ReplayButton_Pressed).Off();
		final.BackButton = UiButton("BackButton", final.BackButton_Pressed).Off();
		Make("Quality", typeof(SetWindows7Quality));
		Make("MobileOnly", typeof(RemoveOnMostSystems));
		LevelPrefabs(gui);
		TriggerPrefabs(gui);
		HazardPrefabs(gui);
		return gui;
	}

	static EffectManager Effect(string name, int text)
	{
		// A text number below zero skips SetEffectText, leaving a plain text effect.
		EffectManager effect = Make<EffectManager>(name, typeof(RectTransform), typeof(Text));
		if (text >= 0)
		{
			SetEffectText set = effect.gameObject.AddComponent<SetEffectText>();
			set.effectManager = effect;
			set.textNumber = text;
		}
		return effect;
	}

	static PlayerMove Player()
	{
		// The FixedJoint here is the mole's own, kept as p.fixedJoint, apart from the joints the
		// carry sphere's StickyStickStuck adds on contact.
		GameObject miko = Make("Miko", typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(FixedJoint), typeof(CharacterMotor)).Tag("Player");
		PlayerMove p = miko.AddComponent<PlayerMove>();
		p.playerAnimation = Child(miko, "MikoAnimation", typeof(Animation));
		p.carrySphere = Child(miko, "CarrySphere", typeof(Rigidbody), typeof(SphereCollider), typeof(StickyStickStuckPackage.StickyStickStuck));
		// The same component the sphere was made with, which sticks bodies it touches and lets
		// them all go on CleanUp.
		p.carrySphereStickyStickStuck = p.carrySphere.GetComponent<StickyStickStuckPackage.StickyStickStuck>();
		p.fixedJoint = miko.GetComponent<FixedJoint>();
		p.rubble = Child(miko, "Rubble", typeof(ParticleSystem));
		p.spotLight = Child(miko, "SpotLight", typeof(Light));
		p.pointLight = Child(miko, "PointLight", typeof(Light));
		p.rightEye = Child(miko, "RightEye", typeof(MeshRenderer));
		p.leftEye = Child(miko, "LeftEye", typeof(MeshRenderer));
		p.rightFin = Child(miko, "RightFin", typeof(MeshRenderer));
		p.leftFin = Child(miko, "LeftFin", typeof(MeshRenderer));
		// Head and blade get Tag("Player2"), not "Player"; TriggerParent and RotaryLaser compare a
		// collider's tag to "Player" exactly, so sight and attack triggers and laser deaths react
		// only to the body's capsule.
		Child(miko, "MikoHead", typeof(SphereCollider), typeof(PlayerHeadCollider)).Tag("Player2").GetComponent<PlayerHeadCollider>().playerMove = p;
		BladeCollider blade = Child(miko, "MikoBlade", typeof(SphereCollider), typeof(AudioSource), typeof(BladeCollider)).Tag("Player2").GetComponent<BladeCollider>();
		blade.playerMove = p;
		blade.bladeHitSfx = new[] { Clip("click") };
		p.target = Make("Target", typeof(MeshRenderer), typeof(RotateTarget));
		p.dynamite = Make("DynamiteMarker", typeof(MeshRenderer)).At(-100, -100, -100);
		p.moleExplodeEffectPrefab = Prefab("MoleExplode", typeof(ParticleSystem));
		p.boulderExplodeEffectPrefab = BoulderExplode();
		p.dynamiteExplodeEffectPrefab = Prefab("DynamiteExplode", typeof(ParticleSystem), typeof(AudioSource), typeof(BoulderExplode));
		p.laserExplodeEffectPrefab = Prefab("LaserExplode", typeof(ParticleSystem));
		p.digSound = Clip("dirtslide");
		p.levelWonSound = Clip("winning");
		// One youlose clip serves five sounds, and one weeeee clip the next two.
		p.boulderHitSound = p.sirenSound = p.laserDeathSound = p.waterDeathSound = p.punchedSfx = Clip("youlose");
		p.portalSfx = p.startCarrySfx = Clip("weeeee");
		p.eatKeySfx = new[] { Clip("yippee") };
		return p;
	}

	static GameHud Hud(Camera hudCamera)
	{
		GameHud hud = Make<GameHud>("GameHud", typeof(AudioSource));
		GameObject go = hud.gameObject;
		// Label makes a GUIText child of the HUD and returns its GUIText.
		GUIText Label(string name) => Child(go, name, typeof(GUIText)).GetComponent<GUIText>();
		hud.menuCamera = hudCamera;
		hud.levelText = Label("LevelText");
		hud.diamondsText = Label("DiamondsText");
		hud.timerText = Label("TimerText");
		hud.dynamiteText = Label("DynamiteText");
		hud.scoreText = Label("ScoreText");
		hud.diamondImage = Child(go, "DiamondImage", typeof(MeshRenderer)).At(-3, 3, 0);
		hud.clockImage = Child(go, "ClockImage", typeof(MeshRenderer)).At(-2, 3, 0);
		hud.dynamiteImage = Child(go, "DynamiteImage", typeof(MeshRenderer)).At(0, 3, 0);
		hud.starProgressBar = Child(go, "StarProgressBar").At(2, 3, 0);
		hud.progressPlane = Child(hud.starProgressBar, "ProgressPlane", typeof(MeshRenderer));
		hud.starPlane = Child(hud.starProgressBar, "StarPlane", typeof(MeshRenderer));
		// Stars0 to Stars3: here the names count from i, not i + 1.
		hud.starTextures = Many(4, i => (Texture)Tex("Stars" + i));
		// Text sits on the popup's own object; ScorePopupItem.BringItForward still finds it, since
		// GetComponentInChildren searches the object itself first.
		hud.scoreEffect = Prefab("ScorePopup", typeof(RectTransform), typeof(Text), typeof(ScorePopupItem));
		hud.countdownSfx = hud.sirenSfx = Clip("heweeee");
		hud.scoreSfx = Clip("click");
		hud.finalSfx = Clip("oohoo");
		return hud;
	}

	// The tool buttons and their four slots; a button press works its tool.
	static void Gadgets(ToolManager tools)
	{
		CGadgets g = Make<CGadgets>("Gadgets", typeof(RectTransform));
		// Slot n is the nth place down the right edge.
		GameObject Slot(string name)
		{
			RectTransform slot = Child(g.gameObject, name, typeof(RectTransform)).GetComponent<RectTransform>();
			// Image and button of one number get the same anchors: top = 1 - 0.15 x the name's
			// last digit, so slot 1 spans 0.85 to 1 in y, slot 2 0.7 to 0.85 and slot 4 0.4 to
			// 0.55, all from x 0.9 to the right edge; only the last character is read.
			float top = 1f - 0.15f * (name[name.Length - 1] - '0');
			slot.anchorMin = new Vector2(0.9f, top);
			slot.anchorMax = new Vector2(1f, top + 0.15f);
			return slot.gameObject;
		}
		GameObject Img(string name) => Child(g.gameObject, name, typeof(RectTransform), typeof(Image));
		// Each button is passed the matching ToolManager handler.
		GameObject Btn(string name, UnityAction click) => Child(g.gameObject, name, typeof(RectTransform), typeof(Image), typeof(UnityEngine.UI.Button)).Wire(click);
		g.ImageHeadLamp = Img("ImageHeadLamp");
		g.ButtonHeadLamp = Btn("ButtonHeadLamp", tools.processLightButton);
		g.ImageEagleEye = Img("ImageEagleEye");
		g.ButtonEagleEye = Btn("ButtonEagleEye", tools.processEagleEyeButton);
		g.ImageGrab = Img("ImageGrab");
		g.ButtonGrab = Btn("ButtonGrab", tools.processGrabbingButton);
		g.ImageExplode = Img("ImageExplode");
		g.ButtonExplode = Btn("ButtonExplode", tools.processExplodeButton);
		g.Slot_Image_01 = Slot("Slot_Image_01");
		g.Slot_Button_01 = Slot("Slot_Button_01");
		g.Slot_Image_02 = Slot("Slot_Image_02");
		g.Slot_Button_02 = Slot("Slot_Button_02");
		g.Slot_Image_03 = Slot("Slot_Image_03");
		g.Slot_Button_03 = Slot("Slot_Button_03");
		g.Slot_Image_04 = Slot("Slot_Image_04");
		g.Slot_Button_04 = Slot("Slot_Button_04");
		// Each state's sprite, named as its field without "sprite".
		foreach (var f in typeof(CGadgets).GetFields())
			if (f.FieldType == typeof(Sprite)) f.SetValue(g, Spr(f.Name.Substring(6)));
	}

	static GameObject BoulderExplode()
	{
		// Each call makes a new template: Player and the boulder in LevelPrefabs each get their
		// own BoulderExplode with the whoops clip.
		GameObject go = Prefab("BoulderExplode", typeof(ParticleSystem), typeof(AudioSource), typeof(BoulderExplode));
		go.GetComponent<BoulderExplode>().boulderExplodeSfx = Clip("whoops");
		return go;
	}

	// A pickup: its trigger, its script, the effect it leaves and its light for the night.
	static GameObject Pickup<T>(string name, Action<T> set) where T : MonoBehaviour
	{
		// Three optional fields: collectSound gets the yippee clip, innerLight an InnerLight child
		// with a Light, pickupEffectPrefab a particle template named name + "Effect".
		GameObject go = Prefab(name, typeof(MeshRenderer), typeof(SphereCollider), typeof(AudioSource), typeof(T));
		T c = go.GetComponent<T>();
		foreach (string f in new[] { "pickupEffectPrefab", "innerLight", "collectSound" })
		{
			var field = typeof(T).GetField(f);
			// v is made before the field is looked up, so the InnerLight child and the Effect
			// template exist even when T has no such public field; field? then skips the set.
			object v = f == "collectSound" ? Clip("yippee") : f == "innerLight" ? Child(go, "InnerLight", typeof(Light)) : (object)Prefab(name + "Effect", typeof(ParticleSystem));
			field?.SetValue(c, v);
		}
		// set runs after the defaults, so it can replace them; null means none, as for SnorkelFin.
		set?.Invoke(c);
		return go;
	}

	// An enemy: motor, AI with sight and attack bounds, its details script D and head collider H.
	static GameObject Enemy<D, H>(string name) where D : MonoBehaviour where H : MonoBehaviour
	{
		GameObject go = Prefab(name, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(Animation), typeof(Animator), typeof(CharacterMotor), typeof(D), typeof(EnemyAI)).Tag("Enemy");
		// No gravity: the stand-in solves no collisions, so nothing would hold an enemy on its floor.
		go.GetComponent<Rigidbody>().useGravity = false;
		D details = go.GetComponent<D>();
		EnemyAI ai = go.GetComponent<EnemyAI>();
		ai.animatorController = go.GetComponent<Animator>();
		// Sight and attack bounds are TriggerParent children, which record only colliders tagged
		// Player.
		ai.sightBounds = Child(go, name + "Sight", typeof(SphereCollider), typeof(TriggerParent));
		ai.attackBounds = Child(go, name + "Attack", typeof(SphereCollider), typeof(TriggerParent));
		ai.sirenSfx = Clip("heweeee");
		// Fill sets only empty fields, so the animator and bounds set above stay; every other
		// EnemyAI field that can hold D gets the details, then the head collider's too.
		Fill(ai, details);
		Fill(Child(go, name + "Head", typeof(SphereCollider), typeof(H)).GetComponent<H>(), details);
		// Every GameObject field of D still empty gets an object: names ending in Eye, and
		// atomBall, a MeshRenderer child of that name; any other a particle template named
		// name_field, so a field x on Bat becomes Bat_x.
		foreach (var f in typeof(D).GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(details) == null)
				f.SetValue(details, f.Name.EndsWith("Eye") || f.Name == "atomBall" ? Child(go, f.Name, typeof(MeshRenderer)) : Prefab(name + "_" + f.Name, typeof(ParticleSystem)));
		return go;
	}

	// Sets each public field of c that can hold value and is still empty.
	static void Fill(object c, object value)
	{
		// IsInstanceOfType lets a field of any type the value fits take it; value-type fields are
		// never null and so never set.
		foreach (var f in c.GetType().GetFields())
			if (f.FieldType.IsInstanceOfType(value) && f.GetValue(c) == null) f.SetValue(c, value);
	}

	// The templates GameGUI instantiates for the grid letters and the object lines.
	static void LevelPrefabs(GameGUI gui)
	{
		gui.diamondPrefab = Pickup<DiamondDetails>("Diamond", d =>
		{
			d.diamondMaterials = Many(6, i => Mat("Diamond" + (i + 1)));
			// The collect sound is its own template carrying DiamondCollect with the click clip.
			d.collectSoundPrefab = Prefab("DiamondCollectSound", typeof(AudioSource), typeof(DiamondCollect));
			d.collectSoundPrefab.GetComponent<DiamondCollect>().collectSound = Clip("click");
		});
		gui.boulderPrefab = Prefab("Boulder", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(BoulderDetails)).Tag("Boulder");
		// Every empty BoulderDetails field that can hold a GameObject gets this fresh explode
		// template.
		Fill(gui.boulderPrefab.GetComponent<BoulderDetails>(), BoulderExplode());
		GameObject exit = Prefab("ExitDoor", typeof(BoxCollider), typeof(AudioSource), typeof(ExitDoorDetails));
		ExitDoorDetails door = exit.GetComponent<ExitDoorDetails>();
		door.greenMaterial = Mat("Green");
		door.sewerEntrance = Child(exit, "ExitSewer", typeof(MeshRenderer));
		// The door's sewer and open effect are its children, so each door instantiated from the
		// template has its own.
		door.openEffect = Child(exit, "OpenEffect", typeof(ParticleSystem)).Off();
		door.openedSfx = Clip("oohoo");
		gui.exitPrefab = exit;
		gui.dirtPrefab = Prefab("Dirt", typeof(BoxCollider), typeof(MeshRenderer), typeof(DirtDetails)).Tag("Dirt");
		// Rats turn at each other by this name.
		gui.ratEnemyPrefab = Enemy<RatEnemyDetails, RatHeadCollider>("RatEnemy");
		gui.batEnemyPrefab = Enemy<BatEnemyDetails, BatHeadCollider>("Bat");
		// GhostBat uses the bat's details and head types; only the name differs, which also names
		// its Sight, Attack and Head children and its templates.
		gui.ghostBatEnemyPrefab = Enemy<BatEnemyDetails, BatHeadCollider>("GhostBat");
		gui.skunkEnemyPrefab = Enemy<SkunkEnemyDetails, SkunkHeadCollider>("Skunk");
		SkunkEnemyDetails skunk = gui.skunkEnemyPrefab.GetComponent<SkunkEnemyDetails>();
		skunk.atomBallPrefab = Prefab("AtomBall", typeof(Rigidbody), typeof(SphereCollider), typeof(AtomBallDetails));
		// The atom ball explodes with the template the skunk's field holds, filled by Enemy when
		// it was empty.
		skunk.atomBallPrefab.GetComponent<AtomBallDetails>().atomExplodeEffectPrefab = skunk.atomExplodeEffectPrefab;
		gui.alligatorEnemyPrefab = Enemy<AlligatorEnemyDetails, AlligatorHeadCollider>("Alligator");
		gui.plasmaBallPrefab = Prefab("PlasmaBall", typeof(Rigidbody), typeof(SphereCollider), typeof(AtomBallDetails));
		// The plasma ball reuses AtomBallDetails with an explode template of its own.
		gui.plasmaBallPrefab.GetComponent<AtomBallDetails>().atomExplodeEffectPrefab = Prefab("PlasmaExplode", typeof(ParticleSystem));
		gui.minePrefab = Mine("Mine", 1f, 2f);
		// The tiny mine halves both: explodeTime 0.5 against 1, explodeSize 1 against 2.
		gui.tinyMinePrefab = Mine("TinyMine", 0.5f, 1f);
		gui.snorkelFinPrefab = Pickup<SnorkelingFinDetails>("SnorkelFin", null);
		// Dynamite pickups differ only in dynamiteToAdd, 1 or 3, and the bubbles below only in
		// subtractTime, 2 or 5.
		gui.dynamite1Prefab = Pickup<Dynamite>("Dynamite1", d => d.dynamiteToAdd = 1);
		gui.dynamite3Prefab = Pickup<Dynamite>("Dynamite3", d => d.dynamiteToAdd = 3);
		gui.tinyBubblePrefab = Pickup<AirBubble>("TinyBubble", b => b.subtractTime = 2f);
		gui.bigBubblePrefab = Pickup<AirBubble>("BigBubble", b => b.subtractTime = 5f);
		gui.pickupItemPrefab = Prefab("PickupItem", typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer)).Tag("Carry");
		// Pickup items and barrels share Tag("Carry").
		gui.barrelPrefab = Prefab("Barrel", typeof(Rigidbody), typeof(CapsuleCollider), typeof(MeshRenderer)).Tag("Carry");
		gui.signagePrefab = Prefab("Signage", typeof(MeshRenderer), typeof(Signage));
		// Nine sign textures, Sign0 to Sign8.
		gui.signagePrefab.GetComponent<Signage>().signs = Many(9, i => (Texture)Tex("Sign" + i));
		gui.showInstructionsPrefab = Prefab("ShowInstructions", typeof(BoxCollider), typeof(ShowInstructions));
		// The instructions template holds the same signage template as GameGUI.
		gui.showInstructionsPrefab.GetComponent<ShowInstructions>().signagePrefab = gui.signagePrefab;
		gui.exitArrowHelperPrefab = Prefab("exitArrowHelper", typeof(MeshRenderer));
		gui.littleLightPrefab = Prefab("LittleLight", typeof(Light));
		gui.mediumLightPrefab = Prefab("MediumLight", typeof(Light));
		gui.enemyColliderPrefab = Prefab("EnemyCollider", typeof(BoxCollider), typeof(EnemyCollider)).Tag("EnemyCollider");
		gui.portalPrefab = Prefab("Portal", typeof(BoxCollider), typeof(Portal)).Tag("Portal");
		gui.key1Prefab = Prefab("Key1", typeof(SphereCollider), typeof(MeshRenderer), typeof(KeyRotator)).Tag("key");
		// Both keys take the lowercase Tag("key").
		gui.key2Prefab = Prefab("Key2", typeof(SphereCollider), typeof(MeshRenderer), typeof(KeyRotator)).Tag("key");
		gui.lavaEmitterPrefab = Prefab("LavaEmitter", typeof(ParticleSystem)).Tag("Lava");
	}

	static GameObject Mine(string name, float explodeTime, float explodeSize)
	{
		GameObject go = Prefab(name, typeof(SphereCollider), typeof(MeshRenderer), typeof(AudioSource), typeof(MineDetails));
		MineDetails mine = go.GetComponent<MineDetails>();
		mine.explodeTime = explodeTime;
		mine.explodeSize = explodeSize;
		mine.triggeredSfx = Clip("heweeee");
		// Each mine kind builds its own explode template, with the whoops clip, and its own tiny
		// explode template, both named after it, e.g. TinyMineExplode and TinyMineTinyExplode.
		mine.mineExplodeEffectPrefab = Prefab(name + "Explode", typeof(ParticleSystem), typeof(AudioSource), typeof(MineExplode));
		mine.mineExplodeEffectPrefab.GetComponent<MineExplode>().explodeSfx = Clip("whoops");
		mine.tinyExplodeEffectPrefab = Prefab(name + "TinyExplode", typeof(ParticleSystem));
		return go;
	}
}
