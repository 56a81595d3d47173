// J15-J17 (triggers and doors, light rays, scene dressing) from examples/Play, courses 1-3 and 1-4
// of World1Levels, and the rules they rest on: the shared trigger slots' hand-over, the `&` lists
// fed one a frame, the levers, the light states, the gauges, the memory game, the tides, the claws,
// the beam's checkpoint and the reflection panel's angles (those on the engine in this process).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TriggerTests
{
	// The title screen, chapter 1's level select, then course n as a player picks it.
	static string Course(int n, string script) =>
		Play.Run("startGame", "frames 2\nscene ChooseLevel1\nframes 2\nui Button (" + n + ")\nframes 60\n" + script);

	// Each part must come after the one before.
	static void Seen(string output, params string[] parts)
	{
		int at = 0;
		foreach (string p in parts)
		{
			int i = output.IndexOf(p, at, StringComparison.Ordinal);
			Assert.True(i >= 0, "no \"" + p + "\" after " + at + " in:\n" + output);
			at = i + p.Length;
		}
	}

	[Fact]
	public void J15PlateLeverAndTriggerOpenDoorsAndSwitchTheNight()
	{
		string o = Course(3, "tap Grab\nframes 30\nshow Door3(Clone)\nshow Grip\n"
			+ "send ButtonCap OnTriggerStay Miko\nframes 12\nshow ButtonCap\n"
			+ "axis Vertical -1\nframes 1\n" + string.Concat(Enumerable.Repeat("send ButtonCap OnTriggerStay Miko\nframes 10\n", 4))
			+ "show ButtonCap\nshow Door2(Clone)\naxis Vertical 0\nframes 60\nshow Door2(Clone)\n"
			+ "show Signage(Clone)\nsend ShowInstructions(Clone) OnTriggerEnter Miko\nframes 1\ndraw\n"
			+ "send ChangeCamera(Clone) OnTriggerEnter Miko\nshow Main Camera\n"
			+ "axis Horizontal 1\nframes 1\nsend Miko OnTriggerStay Portal(Clone)\nshow Miko\n"
			+ "send ColliderTrigger(Clone) OnTriggerEnter Miko\nframes 47\nshow Directional Light\n");
		Seen(o, "Door3(Clone): active", "bDoorOpen = True", "Grip:", "plays MoveDown",
			"ButtonCap:", "material Default-Material", "ButtonCap:", "material ButtonDown",
			"Door2(Clone):", "bDoorOpen = True", "Door2(Clone):", "bDoorOpen = False",
			"Signage(Clone):", "texture Sign8", "label: Dig!", "label: Move with the arrow keys",
			"CameraFollow.targetOffset = (0, 2, -6)", "CameraFollow.followSpeed = 3",
			"Miko: active True, position (-12, 40, 20.306)",
			"Directional Light: active False", "Light on RGBA(0.000, 0.000, 0.000");
		o = Play.Run("startGame", "frames 2\nscene IntroScene\nframes 2\nsend ShowInstructions(Clone) OnTriggerEnter Miko\nframes 190\ndraw\nframes 5\ndraw\n");
		Seen(o, "label: Welcome, little mole!", "text EpicWin");
		Assert.DoesNotContain("label: Welcome", o.Substring(o.IndexOf("text EpicWin")));
	}

	[Fact]
	public void J16BeamFromTheMirrorOpensTheDoorUntilTheTurnedMirrorSendsItAway()
	{
		string o = Course(4, "show Door2(Clone)\nframes 90\nshow RayEmitter(Clone)\nshow ReflectionPanel(Clone)\nshow RayCheckpoint(Clone)\nshow Door2(Clone)\n"
			+ "send ReflectionPanel(Clone) rotatePanel\nframes 91\nshow ReflectionPanel(Clone)\nshow RayCheckpoint(Clone)\nframes 25\nshow Door2(Clone)\n");
		Seen(o, "bDoorOpen = False", "LineRenderer on [(-16, 43, 20.2), (-13.05, 40.05, 20.2)]",
			"LineRenderer on [(-13.05, 40.05, 20.2), (-10.5, 42.6, 20.2)]", "material BlueTarget", "bDoorOpen = True",
			"rotation (90, 270, 0)", "LineRenderer on [(-13.05, 40.05, 20.2), (-17.171, 35.929, 20.2)]",
			"material RedTarget", "LineRenderer off", "bDoorOpen = False");
	}

	[Fact]
	public void J17DressingTurnsFollowsAndTintsPerChapter()
	{
		string o = Course(4, "show Signage(Clone)\nshow MobileOnly\nstatic UnityEngine.Screen.width\nshow Key1(Clone)\nframes 60\nshow Key1(Clone)\n"
			+ "show Gun\nclick Gun\nshow Gun\nshow LaserGun\nshow ScaledTexture\nshow Particle\n"
			+ "mouse 640 360\nframes 1\nshow CursorLight\nsend Cube OnMouseDrag\nshow Cube\nmouse -5000 9000\nframes 1\nshow CursorLight\n");
		Seen(o, "Aspect Ratio Type Current Device : NAN", "texture Sign2", "no object MobileOnly", "Screen.width = 1920",
			"Key1(Clone):", "Key1(Clone):", "Gun:", "rotation (0, 45, 0)", "Gun:", "rotation (0, 90, 0)",
			"LaserGun:", "rotation (0, 57, 0)", "ScaledTexture:", "scale (1, 1, 1)", "Particle: active True, position (10, 30, 20)",
			"CursorLight:", "Light on", "Cube Position: (4.0, 30.0, 20.0)", "MouseWorld Position: (-19.0, 42.8, 16.2)", "Cube: active True, position (-19, 42.8, 16.2)",
			"CursorLight:", "Light off");
		float[] key = Regex.Matches(o, @"Key1\(Clone\):[^\n]*\n(?:  [^\n]*\n)*?  rotation \(0, ([\d.]+), 0\)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		Assert.Equal(90f, Mathf.DeltaAngle(key[0], key[1]), 1);
		o = Play.Run("startGame", "frames 2\nscene GameScene\nframes 2\nshow Directional Light\nshow Background\nshow DynamicRock\n", "Chapter\t3\n");
		Seen(o, "Light on RGBA(0.839, 0.314, 0.314", "material Background4", "material Rock4");
	}

	// The rules, on the engine in this process.
	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
	static T Add<T>(string name, params Type[] more) where T : Component => new GameObject(name, more).AddComponent<T>();
	static (int, int) Slots() => (GameGUI.triggerOpen, GameGUI.triggerClose);
	static void Slots(int open, int close) { GameGUI.triggerOpen = open; GameGUI.triggerClose = close; }
	static Collider Mole() { GameObject go = new GameObject("Miko", typeof(CapsuleCollider)); go.tag = "Player"; return go.GetComponent<Collider>(); }

	static void Fresh()
	{
		Engine.Reset();
		Slots(0, 0);
		GameGUI.gaugeId = 0;
		GameGUI.gamePlaying = true;
		GameGUI.globalChapter = 0;
	}

	// GameGUI asleep (its level never read) with its directional light and water, for the scripts that call it.
	static GameGUI Gui()
	{
		GameObject go = new GameObject("GameGUI");
		go.SetActive(false);
		GameGUI gui = go.AddComponent<GameGUI>();
		gui.directionalLight = Add<Light>("Directional Light");
		gui.water = new GameObject("Water");
		return GameGUI.gameGui = gui;
	}

	// A light's source, bulb of three materials and filament.
	static void Bulb(MonoBehaviour light)
	{
		Type t = light.GetType();
		GameObject bulb = new GameObject("Bulb", typeof(MeshRenderer));
		bulb.GetComponent<Renderer>().materials = new Material[3];
		t.GetField("bulb").SetValue(light, bulb);
		t.GetField("filament").SetValue(light, new GameObject("Filament", typeof(MeshRenderer)));
		t.GetField("lightSource").SetValue(light, Add<Light>("Source"));
	}

	[Fact]
	public void PlateWaitsForAFreeSlotAndThePlayerPressesOnlyPushingDown()
	{
		Fresh();
		Button b = Add<Button>("Cap", typeof(MeshRenderer));
		b.buttonMaterials = new[] { new Material { name = "Up" }, new Material { name = "Down" } };
		b.openTrigger = 1;
		b.closeTrigger = 2;
		GameObject boulder = new GameObject("Boulder", typeof(SphereCollider));
		void Stay(Collider c, int frames) { for (int i = 0; i < frames; i++) { b.SendMessage("OnTriggerStay", c); Frames(1); } }
		Button.playerDown = false;
		Stay(Mole(), 15);
		Assert.Equal(0f, b.transform.localPosition.y);
		Slots(8, 0);
		Button.playerDown = true;
		Stay(Mole(), 15);
		Assert.Equal("Down", b.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal((8, 0), Slots());
		Slots(0, 0);
		Stay(Mole(), 7);
		Assert.Equal((1, 0), Slots());
		Slots(0, 9);
		Frames(30);
		Assert.Equal((0, 9), Slots());
		Slots(0, 0);
		Frames(7);
		Assert.Equal((0, 2), Slots());
		Assert.Equal("Up", b.GetComponent<Renderer>().sharedMaterial.name);
		Slots(0, 0);
		Button.playerDown = false;
		Stay(boulder.GetComponent<Collider>(), 12);
		Assert.Equal((1, 0), Slots());
	}

	[Theory]
	[InlineData(3, 4, true)]
	[InlineData(3, 0, false)]
	[InlineData(0, 4, false)]
	public void WallLeverLatchesWithBothIdsElseSpringsBackAfterPointFourSeconds(int open, int close, bool latches)
	{
		Fresh();
		TriggerWallLever2 lever = Add<TriggerWallLever2>("Lever");
		lever.grip = new GameObject("Grip", typeof(Animation));
		lever.openTrigger = open;
		lever.closeTrigger = close;
		Animation grip = lever.grip.GetComponent<Animation>();
		Frames(1);
		lever.Switch();
		(int, int) sent = (open, open == 0 ? close : 0);
		Assert.Equal(sent, Slots());
		Frames(23);
		Assert.True(grip.IsPlaying("MoveDown"));
		Frames(3);
		Assert.True(grip.IsPlaying(latches ? "MoveDown" : "MoveUp"));
		Slots(0, 0);
		lever.Switch();
		Assert.Equal(latches ? (0, close) : sent, Slots());
		Assert.True(grip.IsPlaying(latches ? "MoveUp" : "MoveDown"));
	}

	[Fact]
	public void MultipleTriggerTriggerFiresOnlyOnceAllItsIdsCame()
	{
		Fresh();
		MultipleTriggerTrigger m = Add<MultipleTriggerTrigger>("Gears", typeof(AudioSource));
		m.setActivateTriggers("3&7");
		m.openTrigger = 9;
		m.closeTrigger = 10;
		(int, int) Send(int id) { Slots(id, 0); Frames(1); (int, int) r = Slots(); Slots(0, 0); return r; }
		Assert.Equal((0, 0), Send(3));
		Assert.Equal((0, 0), Send(3));
		Assert.Equal((5, 0), Send(5));
		Assert.Equal((9, 10), Send(7));
		Assert.Equal((0, 0), Send(7));
		Assert.Equal((9, 10), Send(3));
	}

	[Theory]
	[InlineData("TriggerMultipleTriggers")]
	[InlineData("OffTriggerMultipleTriggers")]
	[InlineData("TimedTriggerMultipleTriggers")]
	[InlineData("TriggerTimedTriggerMultipleTriggers")]
	public void AmpersandListsAreFedOneAFrameIntoFreeSlots(string type)
	{
		Fresh();
		Type t = typeof(GameGUI).Assembly.GetType(type);
		Component c = new GameObject(type).AddComponent(t);
		foreach (string f in new[] { "activateTrigger", "startTrigger" }) t.GetField(f)?.SetValue(c, 5);
		t.GetField("interval")?.SetValue(c, 10f);
		t.GetMethod("setOpenTriggers").Invoke(c, new object[] { "3&7" });
		t.GetMethod("setCloseTriggers").Invoke(c, new object[] { "4" });
		if (type.StartsWith("Off")) Slots(0, 5);
		else if (!type.StartsWith("Timed")) Slots(5, 0);
		for (int i = 0; i < 3 && GameGUI.triggerOpen != 3; i++) Frames(1);
		Assert.Equal((3, 4), Slots());
		Frames(1);
		Assert.Equal((3, 4), Slots());
		Slots(0, 0);
		Frames(1);
		Assert.Equal((7, 0), Slots());
		Slots(0, 0);
		Frames(1);
		Assert.Equal((0, 0), Slots());
	}

	[Theory]
	[InlineData(0, false, true)]
	[InlineData(0, true, true)]
	[InlineData(1, false, false)]
	[InlineData(1, true, false)]
	[InlineData(2, false, true)]
	[InlineData(2, true, false)]
	public void ChangeLightZeroOnlyNightOneOnlyDayTwoTogglesAndTheFadeSnapsOnTick46(int state, bool night, bool after)
	{
		Fresh();
		GameGUI gui = Gui();
		GameGUI.isNight = night;
		ChangeLight c = Add<ChangeLight>("ChangeLight", typeof(BoxCollider));
		c.state = state;
		c.SendMessage("OnTriggerEnter", Mole());
		Assert.Equal(after, GameGUI.isNight);
		if (night == after) return;
		Frames(45);
		Assert.True(gui.directionalLight.gameObject.activeSelf);
		Assert.InRange(RenderSettings.ambientLight.r, 0.04f, 0.74f);
		Frames(1);
		Assert.Equal(!after, gui.directionalLight.gameObject.activeSelf);
		Assert.Equal(after ? 0f : 0.3137255f, gui.directionalLight.color.r, 4);
		Assert.Equal(after ? 0.03137255f : 0.75686276f, RenderSettings.ambientLight.r, 4);
	}

	[Fact]
	public void EnergyMovesThroughTheGaugeWhichSendsItsIdsArrivingAtAndLeavingItsTarget()
	{
		Fresh();
		ChangePowerDetails power = Add<ChangePowerDetails>("Power");
		power.openTrigger = 5;
		power.lightEnergy = 2;
		power.gaugeId = 1;
		EnergyLight light = Add<EnergyLight>("EnergyLight");
		Bulb(light);
		light.openTrigger = 3;
		light.closeTrigger = 4;
		light.lightEnergy = 1;
		light.gaugeId = 1;
		Gauge g = Add<Gauge>("Gauge", typeof(AudioSource));
		g.energyLevel = new GameObject("Level", typeof(MeshRenderer));
		g.energyLines = new GameObject("Lines", typeof(MeshRenderer));
		g.gaugeId = 1;
		g.startEnergy = 4;
		g.targetEnergy = 1;
		g.openTrigger = 7;
		g.closeTrigger = 8;
		Frames(1);
		Assert.False(light.lightSource.enabled);
		Assert.Equal(0.25f, g.energyLines.transform.localPosition.y);
		Slots(5, 0);
		Frames(1);
		Assert.Equal((0, 0), Slots());
		Assert.Equal(0.5f, g.energyLevel.transform.localScale.y);
		Slots(3, 0);
		Frames(1);
		Assert.True(light.lightSource.enabled);
		Assert.Equal((7, 0), Slots());
		Slots(0, 4);
		Frames(1);
		Assert.False(light.lightSource.enabled);
		Assert.Equal((0, 8), Slots());
		Assert.Equal(2, g.startEnergy);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MemoryGameFlashesItsRoundAndOnlyACorrectRepeatSendsTheOpenId(bool correct)
	{
		Fresh();
		MemoryGame game = Add<MemoryGame>("MemoryGame", typeof(AudioSource));
		game.grip = new GameObject("Grip", typeof(Animation));
		game.gamesTurns = 3;
		game.openTrigger = 9;
		LightSwitch[] s = Enumerable.Range(1, 4).Select(i =>
		{
			LightSwitch l = Add<LightSwitch>("Switch" + i, typeof(AudioSource));
			l.memoryGame = game;
			l.lightNumber = i;
			l.grip = new GameObject("Grip", typeof(Animation));
			Bulb(l);
			return l;
		}).ToArray();
		(game.redLightSwitch, game.greenLightSwitch, game.blueLightSwitch, game.yellowLightSwitch) = (s[0], s[1], s[2], s[3]);
		Frames(1);
		game.SwitchOn();
		int[] round = (int[])typeof(MemoryGame).GetField("lightsToPlay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
		string flashes = "";
		bool[] was = new bool[4];
		for (int f = 0; f < 300; f++)
		{
			Frames(1);
			for (int i = 0; i < 4; i++)
			{
				if (s[i].lightSource.enabled && !was[i]) flashes += i + 1;
				was[i] = s[i].lightSource.enabled;
			}
		}
		Assert.Equal(string.Concat(round), flashes);
		for (int k = 0; k < 3; k++)
		{
			s[(correct || k < 2 ? round[k] : round[k] % 4 + 1) - 1].TurnLightOn();
			Frames(40);
		}
		Assert.Equal(correct ? 9 : 0, GameGUI.triggerOpen);
	}

	[Fact]
	public void TidesRiseAndFallAndALowerCancelsARaise()
	{
		Fresh();
		Transform water = Gui().water.transform;
		TriggerRaiseTideDetails up = Add<TriggerRaiseTideDetails>("Raise", typeof(AudioSource));
		(up.openTrigger, up.raiseAmount, up.timeIncrement, up.moveIncrement, up.maxYPos) = (1, 1f, 0.1f, 0.25f, 10f);
		TriggerLowerTideDetails down = Add<TriggerLowerTideDetails>("Lower", typeof(AudioSource));
		(down.closeTrigger, down.lowerAmount, down.timeIncrement, down.moveIncrement, down.minYPos) = (2, 5f, 0.1f, 0.25f, -0.5f);
		Frames(1);
		Slots(1, 0);
		Frames(60);
		Assert.Equal(1f, water.position.y, 3);
		Slots(1, 0);
		Frames(1);
		Assert.Equal(1.25f, water.position.y, 3);
		Slots(0, 2);
		Frames(60);
		Assert.Equal(-0.5f, water.position.y, 3);
		Assert.Equal((0, 0), Slots());
		TideControlDetails tide = Add<TideControlDetails>("Tide");
		(tide.rising, tide.timeIncrement, tide.moveIncrement, tide.topYPos, tide.bottomYPos) = (true, 0.1f, 0.5f, 0.5f, -0.5f);
		string seen = "";
		for (int i = 0; i < 8; i++) { Frames(6); seen += water.position.y + " "; }
		Assert.Equal("0 0.5 0.5 0 -0.5 -0.5 0 0.5 ", seen);
	}

	[Fact]
	public void ClawsCatchThePlasmaBallAndSendTheirIdAfterOnePointThreeSeconds()
	{
		Fresh();
		SingleClawDetails claw = Add<SingleClawDetails>("Claw", typeof(BoxCollider), typeof(AudioSource));
		claw.connectPosition = new GameObject("Connect");
		claw.connectPosition.transform.position = new Vector3(1, 2, 3);
		claw.claw = new GameObject("ClawModel", typeof(Animation));
		claw.openTrigger = 6;
		GameObject ball = new GameObject("PlasmaBall(Clone)", typeof(Rigidbody), typeof(SphereCollider));
		claw.SendMessage("OnTriggerEnter", new GameObject("Boulder", typeof(SphereCollider)).GetComponent<Collider>());
		claw.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
		Assert.Equal(new Vector3(1, 2, 3), ball.transform.position);
		Assert.True(ball.GetComponent<Rigidbody>().isKinematic && GameGUI.dropItem);
		Frames(75);
		Assert.Equal(0, GameGUI.triggerOpen);
		Frames(6);
		Assert.Equal(6, GameGUI.triggerOpen);
		Slots(0, 0);
		MultipleClawDetails two = Add<MultipleClawDetails>("DoubleClaw");
		(two.totalClaws, two.openTrigger) = (2, 7);
		MultipleClawClaw[] claws = Enumerable.Range(0, 2).Select(i =>
		{
			MultipleClawClaw c = Add<MultipleClawClaw>("Claw" + i, typeof(BoxCollider), typeof(AudioSource), typeof(Animation));
			c.multipleClawDetails = two;
			c.connectPosition = new GameObject("Connect" + i);
			return c;
		}).ToArray();
		claws[0].SendMessage("OnTriggerEnter", new GameObject("PlasmaBall(Clone)", typeof(Rigidbody), typeof(SphereCollider)).GetComponent<Collider>());
		Frames(90);
		Assert.Equal(0, GameGUI.triggerOpen);
		claws[1].SendMessage("OnTriggerEnter", new GameObject("PlasmaBall(Clone)", typeof(Rigidbody), typeof(SphereCollider)).GetComponent<Collider>());
		Frames(90);
		Assert.Equal(7, GameGUI.triggerOpen);
	}

	[Fact]
	public void CheckpointOpensOnlyAfterStayingLitAndClosesOnlyOnceOpened()
	{
		Fresh();
		GameObject emitter = new GameObject("Emitter", typeof(LineRenderer), typeof(RayDraw), typeof(RayEmitter));
		emitter.transform.rotation = Quaternion.Euler(0, 90, 0);
		RayFollow check = Add<RayFollow>("Checkpoint", typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource));
		check.transform.position = new Vector3(5, 0, 0);
		check.light = new GameObject("Light");
		(check.openTrigger, check.closeTrigger) = (1, 2);
		LineRenderer line = emitter.GetComponent<LineRenderer>();
		Frames(20);
		Assert.True(line.enabled);
		Assert.Equal(4.5f, line.GetPosition(1).x, 3);
		emitter.GetComponent<RayEmitter>().enabled = false;
		Assert.False(line.enabled);
		Frames(60);
		Assert.Equal((0, 0), Slots());
		Assert.False(check.light.activeSelf);
		emitter.GetComponent<RayEmitter>().enabled = true;
		Frames(95);
		Assert.Equal((1, 0), Slots());
		Assert.True(check.light.activeSelf);
		emitter.GetComponent<RayEmitter>().enabled = false;
		Frames(1);
		Assert.Equal((1, 2), Slots());
		Assert.False(check.light.activeSelf);
	}

	[Theory]
	[InlineData(0f, 22.5f)]
	[InlineData(30f, 45f)]
	[InlineData(270f, 292.5f)]
	[InlineData(350f, 0f)]
	public void ReflectionPanelChildTurns22Point5DegreesAClickThrough16Angles(float parentYaw, float first)
	{
		Fresh();
		GameObject parent = new GameObject("Panel");
		parent.transform.rotation = Quaternion.Euler(0, parentYaw, 0);
		GameObject child = new GameObject("PanelChild");
		child.transform.SetParent(parent.transform, false);
		child.AddComponent<ReflectionPanelChild>();
		Frames(1);
		float[] yaw = Enumerable.Range(0, 17).Select(_ => { child.SendMessage("OnMouseDown"); return child.transform.eulerAngles.y; }).ToArray();
		Assert.Equal(0f, Mathf.DeltaAngle(first, yaw[0]), 2);
		for (int i = 1; i < 17; i++) Assert.Equal(22.5f, Mathf.DeltaAngle(yaw[i - 1], yaw[i]), 2);
	}

	[Theory]
	[InlineData(2, "M3")]
	[InlineData(6, "Kept")]
	[InlineData(-1, "Kept")]
	public void ChapterMaterialsOutsideTheChaptersKeepTheMaterial(int chapter, string expected)
	{
		Fresh();
		GameGUI.globalChapter = chapter;
		foreach (Type t in new[] { typeof(SetGameBackgroundMaterials), typeof(SetRockSculptureMaterials) })
		{
			GameObject go = new GameObject(t.Name, typeof(MeshRenderer));
			go.SetActive(false);
			go.GetComponent<Renderer>().material = new Material { name = "Kept" };
			Component c = go.AddComponent(t);
			t.GetFields()[0].SetValue(c, Enumerable.Range(1, 6).Select(i => new Material { name = "M" + i }).ToArray());
			go.SetActive(true);
			Assert.Equal(expected, go.GetComponent<Renderer>().sharedMaterial.name);
		}
	}

	[Theory]
	[InlineData(SetupScale.ScaleModeExtended.ScaleToFit, 1f, 0.889f)]
	[InlineData(SetupScale.ScaleModeExtended.ScaleToFill, 1.125f, 1f)]
	public void SetupScaleFitsAnIPhoneTextureToAnIPadScreen(SetupScale.ScaleModeExtended mode, float x, float y)
	{
		Fresh();
		(int w, int h) = (Screen.width, Screen.height);
		Screen.SetResolution(1024, 768, true);
		GameObject go = new GameObject("Texture", typeof(GUITexture));
		go.SetActive(false);
		SetupScale s = go.AddComponent<SetupScale>();
		(s.aspectRatioTypeInEditorMode, s.scalingMode) = (SetupScale.AspectRatioExtended.iPhones, mode);
		go.SetActive(true);
		Screen.SetResolution(w, h, true);
		Assert.Equal(x, go.transform.localScale.x, 3);
		Assert.Equal(y, go.transform.localScale.y, 3);
	}

	[Fact]
	public void PanTargetAndTurretIndicatorsKeepMoving()
	{
		Fresh();
		AutoPan pan = Add<AutoPan>("SecurityCamera");
		pan.CableModel = new GameObject("Cable", typeof(MeshRenderer));
		(pan.CameraModel, pan.SwivelModel, pan.TurnSpeed) = (new GameObject("Camera"), new GameObject("Swivel"), 6f);
		RotateTarget target = Add<RotateTarget>("Target");
		TurretLevelIndicatorRotation turret = Add<TurretLevelIndicatorRotation>("Turret");
		turret.indicators = Enumerable.Range(0, 3).Select(i => new GameObject("Indicator" + i)).ToArray();
		string gaps = "";
		float[] yaw = new float[150];
		for (int f = 0; f < 150; f++)
		{
			Frames(1);
			yaw[f] = pan.CameraModel.transform.eulerAngles.y;
			string gap = string.Concat(Enumerable.Range(0, 3).Where(i => !turret.indicators[i].activeSelf));
			if (gap.Length > 0 && !gaps.EndsWith(gap)) gaps += gap;
		}
		Assert.False(pan.CableModel.GetComponent<Renderer>().enabled);
		int top = Array.FindIndex(yaw, a => a > 260f);
		Assert.True(top > 0 && yaw.Take(top).Max() > 80f && yaw.Skip(top).Min() < 100f);
		Assert.Equal(yaw[149], pan.SwivelModel.transform.eulerAngles.y, 3);
		Assert.StartsWith("01201201201", gaps);
		Assert.True((target.transform.rotation * Vector3.forward - Quaternion.Euler(90, 0, 180) * Quaternion.Euler(0, 500f, 0) * Vector3.forward).magnitude < 0.01f);
	}
}
