// J15-J17 (triggers and doors, light rays, scene dressing) from examples/Play, courses 1-3 and 1-4
// of World1Levels (course 3's claws, gauge, energy light and tide too), and the rules they rest on:
// the shared trigger slots' hand-over, the `&` lists fed one a frame, the levers, the light states,
// the memory game, the tides, the beam's checkpoint and the reflection panel's angles (those on the
// engine in this process).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Checks the trigger-driven puzzle pieces in two ways: whole runs of the Play program, whose
/// printed output Seen matches in order, and small scenes built on the engine in this process after
/// Fresh resets it. The pieces talk only through GameGUI's two static slots, triggerOpen and
/// triggerClose, which Slots reads and writes; a sender writes an id into a free slot and a
/// receiver clears it. So each in-process test sets the slots, advances Frames and reads them back.
/// Fresh must come first in each in-process test, because engine objects and GameGUI statics
/// otherwise carry over between tests.
/// </summary>
public class TriggerTests
{
	// Each part must come after the one before.
	static void Seen(string output, params string[] parts)
	{
		// at is one past the start of the last match, so the next part is searched from there; a
		// missing part makes IndexOf return -1, at becomes 0 and the assert fails, e.g. a match at
		// 10 sets at to 11.
		int at = 0;
		foreach (string p in parts)
			Assert.True((at = output.IndexOf(p, at, StringComparison.Ordinal) + 1) > 0, "no \"" + p + "\" in:\n" + output);
	}

	[Fact]
	public void J15TriggersOpenDoorsAndSwitchTheNight()
	{
		// after: 33 starts the script 33 frames past the level button's click; the cap is held
		// with Vertical -1 for four stays 10 frames apart, then Door2 is checked again 60 frames
		// after the axis is released.
		string o = Course(3, "tap Grab\nframes 30\nshow Door3(Clone)\nshow Grip\n"
			+ "send ButtonCap OnTriggerStay Miko\nframes 12\nshow ButtonCap\n"
			+ "axis Vertical -1\nframes 1\n" + string.Concat(Enumerable.Repeat("send ButtonCap OnTriggerStay Miko\nframes 10\n", 4))
			+ "show ButtonCap\nshow Door2(Clone)\naxis Vertical 0\nframes 60\nshow Door2(Clone)\n"
			+ "show Signage(Clone)\nsend ShowInstructions(Clone) OnTriggerEnter Miko\nframes 1\ndraw\n"
			+ "send ChangeCamera(Clone) OnTriggerEnter Miko\nshow Main Camera\n"
			+ "axis Horizontal 1\nframes 1\nsend Miko OnTriggerStay Portal(Clone)\nshow Miko\n"
			+ "send ColliderTrigger(Clone) OnTriggerEnter Miko\nframes 47\nshow Directional Light\n", after: 33);
		// Door2 must show open while the cap is held and shut again once the stays stop.
		Seen(o, "Door3(Clone): active", "bDoorOpen = True", "Grip:", "plays MoveDown",
			"ButtonCap:", "material Default-Material", "ButtonCap:", "material ButtonDown",
			"Door2(Clone):", "bDoorOpen = True", "Door2(Clone):", "bDoorOpen = False",
			"Signage(Clone):", "texture Sign8", "label: Dig!", "label: Move with the arrow keys",
			"CameraFollow.targetOffset = (0, 2, -6)", "CameraFollow.followSpeed = 3",
			"Miko: active True, position (-12, 40, 20.306)",
			"Directional Light: active False", "Light on RGBA(0.000, 0.000, 0.000");
		// A second run checks that the intro's instruction label is replaced by the EpicWin text
		// 190 frames after the trigger.
		o = Play.Run("startGame", "frames 2\nscene IntroScene\nframes 2\nsend ShowInstructions(Clone) OnTriggerEnter Miko\nframes 190\ndraw\nframes 5\ndraw\n");
		Seen(o, "label: Welcome, little mole!", "text EpicWin");
		// The welcome label must not be drawn again once EpicWin has appeared.
		Assert.DoesNotContain("label: Welcome", o.Substring(o.IndexOf("text EpicWin")));
	}

	[Fact]
	public void J16MirroredBeamOpensTheDoorTillTheMirrorTurns()
	{
		// The beam lit the checkpoint for under 1.5 s when the mirror turns away: the door stays shut.
		string o = Course(4, "send ReflectionPanel(Clone) rotatePanel\nframes 91\nshow ReflectionPanel(Clone)\nshow RayCheckpoint(Clone)\nframes 25\nshow Door2(Clone)\n"
			+ "send ReflectionPanel(Clone) rotatePanel\nframes 170\nshow RayEmitter(Clone)\nshow ReflectionPanel(Clone)\nshow RayCheckpoint(Clone)\nshow Door2(Clone)\n"
			+ "send ReflectionPanel(Clone) rotatePanel\nframes 91\nshow RayCheckpoint(Clone)\nframes 25\nshow Door2(Clone)\nclick PanelChild\nshow PanelChild\n", after: 33);
		// Three turns of the panel: the first lights the checkpoint too briefly (red, door shut),
		// the second leaves it blue and opens Door2, the third turns the beam away so the door
		// shuts; a click on PanelChild then sets its yaw to 292.5.
		Seen(o, "rotation (90, 270, 0)", "LineRenderer on [(-13.05, 40.05, 20.2), (-17.171, 35.929, 20.2)]",
			"material RedTarget", "LineRenderer off", "bDoorOpen = False", "LineRenderer on [(-16, 43, 20.2), (-13.05, 40.05, 20.2)]",
			"LineRenderer on [(-13.05, 40.05, 20.2), (-10.5, 42.6, 20.2)]", "material BlueTarget", "bDoorOpen = True",
			"material RedTarget", "LineRenderer off", "bDoorOpen = False", "PanelChild:", "rotation (0, 292.5, 0)");
	}

	[Fact]
	public void J17DressingMovesAndTintsPerChapter()
	{
		string o = Course(4, "show Signage(Clone)\nshow MobileOnly\nstatic UnityEngine.Screen.width\nshow Key1(Clone)\nframes 60\nshow Key1(Clone)\n"
			+ "show Gun\nclick Gun\nshow Gun\nshow LaserGun\nshow Particle\n"
			+ "mouse 640 360\nframes 1\nshow CursorLight\nsend Cube OnMouseDrag\nshow Cube\nmouse -5000 9000\nframes 1\nshow CursorLight\n", after: 33);
		Seen(o, "Aspect Ratio Type Current Device : NAN", "texture Sign2", "no object MobileOnly", "Screen.width = 1920",
			"Key1(Clone):", "Key1(Clone):", "Gun:", "rotation (0, 45, 0)", "Gun:", "rotation (0, 90, 0)",
			"LaserGun:", "rotation (0, 57, 0)", "Particle: active True, position (10, 30, 20)",
			"CursorLight:", "Light on", "Cube Position: (4.0, -60.0, 20.0)", "MouseWorld Position: (-19.0, 42.8, 16.2)", "Cube: active True, position (-19, 42.8, 16.2)",
			"CursorLight:", "Light off");
		// The lazy group stops at the first rotation line inside each Key1 block, giving one yaw
		// per show.
		float[] key = Regex.Matches(o, @"Key1\(Clone\):[^\n]*\n(?:  [^\n]*\n)*?  rotation \(0, ([\d.]+), 0\)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		// DeltaAngle measures the turn across 360, so 350 to 80 counts as 90; the key turns a
		// quarter over 60 frames.
		Assert.Equal(90f, Mathf.DeltaAngle(key[0], key[1]), 1);
		// The third argument is prefs; chapter 3 picks Background4 and Rock4, matching a material
		// index equal to the chapter.
		o = Play.Run("startGame", "frames 2\nscene GameScene\nframes 2\nshow Directional Light\nshow Background\nshow DynamicRock\n", "Chapter\t3\n");
		Seen(o, "Light on RGBA(0.839, 0.314, 0.314", "material Background4", "material Rock4");
	}

	[Fact]
	public void ClawsAndTheLeversLightDrainTheGaugeThatRunsThePump()
	{
		string o = Course(3, "show EnergyLines\nsend SingleClaw(Clone) OnTriggerEnter Miko\nsend SingleClaw(Clone) OnTriggerEnter PlasmaBall(Clone)\n"
			+ "show PlasmaBall(Clone)\nframes 1\nsend Claw1 OnTriggerEnter PlasmaBall(Clone)\nframes 85\nshow EnergyLevel\nshow Water\n"
			+ "send Claw2 OnTriggerEnter PlasmaBall(Clone)\nframes 85\nshow EnergyLevel\nshow Water\n"
			+ string.Concat(Enumerable.Repeat("send WallLever2(Clone) Switch\nframes 60\nshow EnergyLevel\nshow LightSource\nshow Door3(Clone)\nshow Water\n", 2)));
		// The gauge drops a quarter per claw hit, the first lever switch lights the source and
		// opens Door3, and the second returns the gauge to 0.75 with the light off and the door
		// shut.
		Seen(o, "EnergyLines: active True, position (-10, 38.5, 20.2)", "PlasmaBall(Clone): active True, position (-18, 37.7, 20.2)",
			"EnergyLevel:", "scale (1, 1, 1)", "EnergyLevel:", "scale (1, 0.75, 1)", "EnergyLevel:", "scale (1, 0.5, 1)", "Light on", "bDoorOpen = True",
			"EnergyLevel:", "scale (1, 0.75, 1)", "Light off", "bDoorOpen = False");
		// One water height per show: after each claw and after each lever switch.
		float[] y = Shows(o, "Water").Select(s => Position(s)[1]).ToArray();
		// The water must rise with the claws, rise by over 0.5 on the first switch and fall by
		// over 0.5 on the second.
		Assert.True(y[0] < y[1] && y[1] + 0.5f < y[2] && y[3] < y[2] - 0.5f, string.Join(" ", y));
	}

	// The rules, on the engine in this process.
	static T Add<T>(string name, params Type[] more) where T : Component => new GameObject(name, more).AddComponent<T>();
	static GameObject Go(string name, params Type[] c) => new GameObject(name, c);
	/// <summary>
	/// Read as a tuple so a whole slot state can be compared in one Assert.Equal.
	/// </summary>
	static (int, int) Slots() => (GameGUI.triggerOpen, GameGUI.triggerClose);
	static void Slots(int open, int close) => (GameGUI.triggerOpen, GameGUI.triggerClose) = (open, close);
	/// <summary>
	/// The Player tag and a collider are what the pieces check for the mole.
	/// </summary>
	static Collider Mole() { GameObject go = Go("Miko", typeof(CapsuleCollider)); go.tag = "Player"; return go.GetComponent<Collider>(); }

	/// <summary>
	/// Gauge id 0, gamePlaying true and chapter 0 give every test the same GameGUI statics.
	/// </summary>
	static void Fresh() { Engine.Reset(); Slots(0, 0); (GameGUI.gaugeId, GameGUI.gamePlaying, GameGUI.globalChapter) = (0, true, 0); }

	// GameGUI asleep (its level never read) with its directional light and water.
	static GameGUI Gui()
	{
		GameObject go = Go("GameGUI");
		// The object is made inactive before GameGUI is added, so the component stays asleep and
		// its level is never read.
		go.SetActive(false);
		GameGUI gui = go.AddComponent<GameGUI>();
		(gui.directionalLight, gui.water) = (Add<Light>("Directional Light"), Go("Water"));
		// Stored in GameGUI.gameGui so the pieces under test find this light and water.
		return GameGUI.gameGui = gui;
	}

	[Fact]
	public void PlateWaitsForAFreeSlotPressedByPlayerOnlyPushingDown()
	{
		Fresh();
		Button b = Add<Button>("Cap", typeof(MeshRenderer));
		(b.buttonMaterials, b.openTrigger, b.closeTrigger) = (new[] { new Material { name = "Up" }, new Material { name = "Down" } }, 1, 2);
		void Stay(Collider c, int frames) { for (int i = 0; i < frames; i++) { b.SendMessage("OnTriggerStay", c); Frames(1); } }
		// With playerDown false, 15 frames of the mole staying leave the cap at y 0.
		Button.playerDown = false;
		Stay(Mole(), 15);
		Assert.Equal(0f, b.transform.localPosition.y);
		// An occupied open slot (8) lets the cap go down and turn Down but keeps the button from
		// overwriting it.
		Slots(8, 0);
		Button.playerDown = true;
		Stay(Mole(), 15);
		Assert.Equal(("Down", (8, 0)), (b.GetComponent<Renderer>().sharedMaterial.name, Slots()));
		Slots(0, 0);
		// Once the slot is free, the waiting open id 1 is written within 7 frames.
		Stay(Mole(), 7);
		Assert.Equal((1, 0), Slots());
		// The close id waits the same way: 30 frames with 9 in the slot leave it unchanged.
		Slots(0, 9); Frames(30);
		Assert.Equal((0, 9), Slots());
		Slots(0, 0); Frames(7);
		// With the stays over and the slot free, the cap comes back up and writes close id 2.
		Assert.Equal(("Up", (0, 2)), (b.GetComponent<Renderer>().sharedMaterial.name, Slots()));
		Slots(0, 0);
		Button.playerDown = false;
		// A non-player collider presses the plate even with playerDown false.
		Stay(Go("Boulder", typeof(SphereCollider)).GetComponent<Collider>(), 12);
		Assert.Equal((1, 0), Slots());
	}

	// At 30 frames a second (time scale 2 on the stand-in's 1/60 s frames) one touch moves the cap
	// down for 6 frames only, short of the bottom: neither trigger fires.
	[Fact]
	public void BriefTouchFiresNoTrigger()
	{
		Fresh();
		// Time scale 2 halves the frames a touch lasts, so the cap never reaches the bottom.
		Time.timeScale = 2;
		Button b = Add<Button>("Cap", typeof(MeshRenderer));
		(b.buttonMaterials, b.openTrigger, b.closeTrigger) = (new[] { new Material { name = "Up" }, new Material { name = "Down" } }, 1, 2);
		b.SendMessage("OnTriggerStay", Go("Boulder", typeof(SphereCollider)).GetComponent<Collider>());
		Frames(40);
		// Reset before the assert so a failure can't leave the static time scale at 2 for later
		// tests.
		Time.timeScale = 1;
		Assert.Equal((0, 0), Slots());
	}

	[Theory]
	[InlineData(3, 4, true)]
	[InlineData(3, 0, false)]
	[InlineData(0, 4, false)]
	public void LeverLatchesWithBothIdsElseSpringsBack(int open, int close, bool latches)
	{
		Fresh();
		TriggerWallLever2 lever = Add<TriggerWallLever2>("Lever");
		(lever.grip, lever.openTrigger, lever.closeTrigger) = (Go("Grip", typeof(Animation)), open, close);
		Animation grip = lever.grip.GetComponent<Animation>();
		Frames(1);
		lever.Switch();
		// The open id goes out when set; the close slot gets the close id only when open is 0,
		// e.g. (0, 4) sends (0, 4) but (3, 4) sends (3, 0).
		var sent = (open, open == 0 ? close : 0);
		Assert.Equal(sent, Slots());
		// At 23 frames the grip is still moving down; by 26 it has latched only if both ids are
		// set, otherwise it springs back.
		Frames(23);
		Assert.True(grip.IsPlaying("MoveDown"));
		Frames(3);
		Assert.True(grip.IsPlaying(latches ? "MoveDown" : "MoveUp"));
		Slots(0, 0);
		// A latched lever's second switch sends the close id and raises the grip; an unlatched one
		// repeats the first press.
		lever.Switch();
		Assert.Equal(latches ? (0, close) : sent, Slots());
		Assert.True(grip.IsPlaying(latches ? "MoveUp" : "MoveDown"));
	}

	[Fact]
	public void MultipleTriggerTriggerFiresOnceAllIdsCame()
	{
		Fresh();
		MultipleTriggerTrigger m = Add<MultipleTriggerTrigger>("Gears", typeof(AudioSource));
		m.setActivateTriggers("3&7");
		(m.openTrigger, m.closeTrigger) = (9, 10);
		(int, int) Send(int id) { Slots(id, 0); Frames(1); (int, int) r = Slots(); Slots(0, 0); return r; }
		// Send puts an id in the open slot for one frame: ids of the list are consumed, a repeat
		// counts once, 5 is left alone, and 7 completes 3&7 to fire (9, 10); the set then starts
		// over, so 7 then 3 fires again.
		Assert.Equal(new[] { (0, 0), (0, 0), (5, 0), (9, 10), (0, 0), (9, 10) }, new[] { 3, 3, 5, 7, 7, 3 }.Select(Send));
	}

	[Theory]
	[InlineData("TriggerMultipleTriggers")]
	[InlineData("OffTriggerMultipleTriggers")]
	[InlineData("TimedTriggerMultipleTriggers")]
	[InlineData("TriggerTimedTriggerMultipleTriggers")]
	public void AmpersandListsFedOneAFrameIntoFreeSlots(string type)
	{
		Fresh();
		// The type is found by name in GameGUI's assembly so one test covers all four.
		Type t = typeof(GameGUI).Assembly.GetType(type);
		Component c = Go(type).AddComponent(t);
		// ?. sets only the fields a type has: the start id 5 and a 10 s interval.
		foreach (string f in new[] { "activateTrigger", "startTrigger" }) t.GetField(f)?.SetValue(c, 5);
		t.GetField("interval")?.SetValue(c, 10f);
		t.GetMethod("setOpenTriggers").Invoke(c, new object[] { "3&7" });
		t.GetMethod("setCloseTriggers").Invoke(c, new object[] { "4" });
		// The Off type starts on the close slot, the plain ones on the open slot, and the Timed
		// one on its own.
		if (type.StartsWith("Off")) Slots(0, 5);
		else if (!type.StartsWith("Timed")) Slots(5, 0);
		// Waits up to three frames for 3, then one more so the close list's 4 lands while 3 still
		// holds its slot.
		for (int i = 0; i < 3 && GameGUI.triggerOpen != 3; i++) Frames(1);
		Frames(1);
		Assert.Equal((3, 4), Slots());
		Slots(0, 0); Frames(1);
		// Each later list entry goes out only after the slot is emptied: 7 one frame on, then
		// nothing.
		Assert.Equal((7, 0), Slots());
		Slots(0, 0); Frames(1);
		Assert.Equal((0, 0), Slots());
	}

	[Theory]
	[InlineData(0, false, true)]
	[InlineData(0, true, true)]
	[InlineData(1, false, false)]
	[InlineData(1, true, false)]
	[InlineData(2, false, true)]
	[InlineData(2, true, false)]
	public void ChangeLightStatesAndFadeOf46Ticks(int state, bool night, bool after)
	{
		Fresh();
		Light light = Gui().directionalLight;
		GameGUI.isNight = night;
		ChangeLight c = Add<ChangeLight>("ChangeLight", typeof(BoxCollider));
		c.state = state;
		c.SendMessage("OnTriggerEnter", Mole());
		Assert.Equal(after, GameGUI.isNight);
		// State 0 sets night, 1 day, 2 toggles; when nothing changed there is no fade to check.
		if (night == after) return;
		// At 45 frames the light is still on and the ambient is between its end values; the fade
		// completes on frame 46.
		Frames(45);
		Assert.True(light.gameObject.activeSelf);
		Assert.InRange(RenderSettings.ambientLight.r, 0.04f, 0.74f);
		Frames(1);
		Assert.Equal(!after, light.gameObject.activeSelf);
		Assert.Equal(after ? 0f : 0.3137255f, light.color.r, 4);
		Assert.Equal(after ? 0.03137255f : 0.75686276f, RenderSettings.ambientLight.r, 4);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MemoryGameOpensOnlyOnACorrectRepeat(bool correct)
	{
		Fresh();
		MemoryGame game = Add<MemoryGame>("MemoryGame", typeof(AudioSource));
		(game.grip, game.gamesTurns, game.openTrigger) = (Go("Grip", typeof(Animation)), 3, 9);
		LightSwitch[] s = Enumerable.Range(1, 4).Select(i =>
		{
			LightSwitch l = Add<LightSwitch>("Switch" + i, typeof(AudioSource));
			(l.memoryGame, l.lightNumber, l.grip) = (game, i, Go("Grip", typeof(Animation)));
			Scenes.Bulb(l);
			return l;
		}).ToArray();
		(game.redLightSwitch, game.greenLightSwitch, game.blueLightSwitch, game.yellowLightSwitch) = (s[0], s[1], s[2], s[3]);
		Frames(1);
		game.SwitchOn();
		// The private sequence is read so the flashes can be checked against it.
		int[] round = (int[])typeof(MemoryGame).GetField("lightsToPlay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
		string flashes = "";
		bool[] was = new bool[4];
		// 300 frames record each off-to-on edge of a switch light as its number.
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
			// A wrong repeat changes only the third light to the next number, wrapping 4 to 1: 4 %
			// 4 + 1 = 1.
			s[(correct || k < 2 ? round[k] : round[k] % 4 + 1) - 1].TurnLightOn();
			Frames(40);
		}
		Assert.Equal(correct ? 9 : 0, GameGUI.triggerOpen);
	}

	[Fact]
	public void TidesRiseFallAndCancel()
	{
		Fresh();
		Transform water = Gui().water.transform;
		TriggerRaiseTideDetails up = Add<TriggerRaiseTideDetails>("Raise", typeof(AudioSource));
		(up.openTrigger, up.raiseAmount, up.timeIncrement, up.moveIncrement, up.maxYPos) = (1, 1f, 0.1f, 0.25f, 10f);
		TriggerLowerTideDetails down = Add<TriggerLowerTideDetails>("Lower", typeof(AudioSource));
		(down.closeTrigger, down.lowerAmount, down.timeIncrement, down.moveIncrement, down.minYPos) = (2, 5f, 0.1f, 0.25f, -0.5f);
		Frames(1);
		// Raise 1 in 0.25 steps every 0.1 s: after 60 frames the water is at 1.
		Slots(1, 0); Frames(60);
		Assert.Equal(1f, water.position.y, 3);
		// A second trigger starts another rise, one step on after a frame.
		Slots(1, 0); Frames(1);
		Assert.Equal(1.25f, water.position.y, 3);
		// Lowering by 5 stops at minYPos -0.5, and both slots are consumed.
		Slots(0, 2); Frames(60);
		Assert.Equal((-0.5f, (0, 0)), (water.position.y, Slots()));
		TideControlDetails tide = Add<TideControlDetails>("Tide");
		(tide.rising, tide.timeIncrement, tide.moveIncrement, tide.topYPos, tide.bottomYPos) = (true, 0.1f, 0.5f, 0.5f, -0.5f);
		string seen = "";
		// Samples 6 frames apart show the tide stepping 0.5 between 0.5 and -0.5, holding one
		// sample at each end.
		for (int i = 0; i < 8; i++) { Frames(6); seen += water.position.y + " "; }
		Assert.Equal("0 0.5 0.5 0 -0.5 -0.5 0 0.5 ", seen);
	}

	[Fact]
	public void CheckpointOpensWhenLitLongAndClosesOnlyOnceOpened()
	{
		Fresh();
		GameObject emitter = Go("Emitter", typeof(LineRenderer), typeof(RayDraw), typeof(RayEmitter));
		// Yaw 90 points the beam along +x to the checkpoint at x 5; the line ends at 4.5, on its
		// collider's face.
		emitter.transform.rotation = Quaternion.Euler(0, 90, 0);
		RayFollow check = Add<RayFollow>("Checkpoint", typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource));
		check.transform.position = new Vector3(5, 0, 0);
		(check.light, check.openTrigger, check.closeTrigger) = (Go("Light"), 1, 2);
		LineRenderer line = emitter.GetComponent<LineRenderer>();
		RayEmitter beam = emitter.GetComponent<RayEmitter>();
		Frames(20);
		Assert.Equal((true, 4.5f), (line.enabled, line.GetPosition(1).x));
		// After only 20 lit frames, 60 dark ones send nothing and leave the light off: no close
		// without an open.
		beam.enabled = false;
		Frames(60);
		Assert.Equal((false, (0, 0), false), (line.enabled, Slots(), check.light.activeSelf));
		beam.enabled = true;
		// 95 lit frames open it: (1, 0) and the light on.
		Frames(95);
		Assert.Equal(((1, 0), true), (Slots(), check.light.activeSelf));
		beam.enabled = false;
		// One dark frame then sends close 2 and turns the light off.
		Frames(1);
		Assert.Equal(((1, 2), false), (Slots(), check.light.activeSelf));
	}

	[Theory]
	[InlineData(0f, 22.5f)]
	[InlineData(30f, 45f)]
	[InlineData(270f, 292.5f)]
	[InlineData(350f, 0f)]
	public void ReflectionPanelTurns22Point5DegreesAClick(float parentYaw, float first)
	{
		Fresh();
		GameObject child = Go("PanelChild");
		child.transform.SetParent(Go("Panel").transform, false);
		child.transform.parent.rotation = Quaternion.Euler(0, parentYaw, 0);
		child.AddComponent<ReflectionPanelChild>();
		Frames(1);
		// 17 clicks cover a full turn of 16 steps; the first snaps to the next multiple of 22.5
		// above the parent's yaw, e.g. 30 to 45 and 350 to 360.
		float[] yaw = Enumerable.Range(0, 17).Select(_ => { child.SendMessage("OnMouseDown"); return child.transform.eulerAngles.y; }).ToArray();
		Assert.Equal(0f, Mathf.DeltaAngle(first, yaw[0]), 2);
		for (int i = 1; i < 17; i++) Assert.Equal(22.5f, Mathf.DeltaAngle(yaw[i - 1], yaw[i]), 2);
	}

	[Theory]
	[InlineData(2, "M3")]
	[InlineData(6, "Kept")]
	[InlineData(-1, "Kept")]
	public void ChapterMaterialsKeptOutsideTheChapters(int chapter, string expected)
	{
		Fresh();
		GameGUI.globalChapter = chapter;
		foreach (Type t in new[] { typeof(SetGameBackgroundMaterials), typeof(SetRockSculptureMaterials) })
		{
			GameObject go = Go(t.Name, typeof(MeshRenderer));
			// The component is added while inactive so its array is set before it wakes on
			// activation.
			go.SetActive(false);
			go.GetComponent<Renderer>().material = new Material { name = "Kept" };
			t.GetFields()[0].SetValue(go.AddComponent(t), Enumerable.Range(1, 6).Select(i => new Material { name = "M" + i }).ToArray());
			go.SetActive(true);
			// Chapter 2 takes the third material; chapters 6 and -1 are out of range and leave
			// Kept.
			Assert.Equal(expected, go.GetComponent<Renderer>().sharedMaterial.name);
		}
	}

	[Fact]
	public void PanTargetAndTurretGapMove()
	{
		Fresh();
		AutoPan pan = Add<AutoPan>("SecurityCamera");
		(pan.CableModel, pan.CameraModel, pan.SwivelModel, pan.TurnSpeed) = (Go("Cable", typeof(MeshRenderer)), Go("Camera"), Go("Swivel"), 6f);
		Transform target = Add<RotateTarget>("Target").transform;
		GameObject[] gap = Add<TurretLevelIndicatorRotation>("Turret").indicators = new[] { Go("I0"), Go("I1"), Go("I2") };
		string gaps = "";
		float[] yaw = Enumerable.Range(0, 150).Select(_ =>
		{
			Frames(1);
			string g = string.Concat(Enumerable.Range(0, 3).Where(i => !gap[i].activeSelf));
			// Records the hidden indicator only when it changes, giving the order the gap moves
			// in.
			if (!gaps.EndsWith(g)) gaps += g;
			return pan.CameraModel.transform.eulerAngles.y;
		}).ToArray();
		// The first frame past 260 must follow a climb above 80, and the camera must swing back
		// below 100 after it.
		int top = Array.FindIndex(yaw, a => a > 260f);
		Assert.True(!pan.CableModel.GetComponent<Renderer>().enabled && top > 0 && yaw.Take(top).Max() > 80f && yaw.Skip(top).Min() < 100f);
		Assert.Equal((yaw[149], "01201201201"), (pan.SwivelModel.transform.eulerAngles.y, gaps.Substring(0, 11)));
		// Compared by forward direction, so equal rotations with different Euler angles still
		// match.
		Assert.True((target.rotation * Vector3.forward - Quaternion.Euler(90, 0, 180) * Quaternion.Euler(0, 500f, 0) * Vector3.forward).magnitude < 0.01f);
	}
}
