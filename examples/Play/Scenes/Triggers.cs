// The game scene's triggers, doors and light rays (the templates GameGUI's object lines place) and
// its dressing: a laser gun with its manager, a security camera, a turret's indicators, a particle
// drawn to its trigger, a cursor light, a draggable cube, a scaled GUI texture and the snap view.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each template goes under the inactive PrefabRoot through Prefab and is stored in a gui
	/// field. Only Dressing, at the end, creates live root objects.
	/// </summary>
	static void TriggerPrefabs(GameGUI gui)
	{
		gui.door2Prefab = Door("Door2");
		gui.door3Prefab = Door("Door3");
		GameObject plate = Prefab("PressurePlate");
		// global:: picks the Button type in the global namespace, not UnityEngine.UI.Button, which
		// the UI helpers name in full.
		GameObject cap = Child(plate, "ButtonCap", typeof(BoxCollider), typeof(MeshRenderer), typeof(global::Button));
		// The cap sits 0.0005 below the plate's origin.
		cap.transform.localPosition = new Vector3(0, -0.0005f, 0);
		// Index 0 is the raised look and index 1 the pressed look.
		cap.GetComponent<global::Button>().buttonMaterials = new[] { Mat("ButtonUp"), Mat("ButtonDown") };
		gui.buttonPrefab = plate;
		gui.wallLevelTrigger1Prefab = Lever<TriggerWallLever1>("WallLever1");
		gui.wallLevelTrigger2Prefab = Lever<TriggerWallLever2>("WallLever2");
		gui.memoryGamePrefab = MemoryGame();
		gui.colliderTriggerPrefab = Prefab("ColliderTrigger", typeof(BoxCollider), typeof(ColliderTriggerDetail));
		gui.changeLightPrefab = Prefab("ChangeLight", typeof(BoxCollider), typeof(ChangeLight));
		gui.changeCameraPrefab = Prefab("ChangeCamera", typeof(BoxCollider), typeof(ChangeCameraFollow));
		// The gear click plays through the AudioSource on the same object.
		gui.multipleTriggersTriggerPrefab = Prefab("MultipleTriggersTrigger", typeof(AudioSource), typeof(MultipleTriggerTrigger));
		gui.multipleTriggersTriggerPrefab.GetComponent<MultipleTriggerTrigger>().gearSfx = Clip("click");
		gui.triggerMultipleTriggersPrefab = Prefab("TriggerMultipleTriggers", typeof(TriggerMultipleTriggers));
		gui.offTriggerMultipleTriggersPrefab = Prefab("OffTriggerMultipleTriggers", typeof(OffTriggerMultipleTriggers));
		gui.timedTriggerMultipleTriggersPrefab = Prefab("TimedTriggerMultipleTriggers", typeof(TimedTriggerMultipleTriggers));
		gui.triggerTimedTriggerMultipleTriggersPrefab = Prefab("TriggerTimedTriggerMultipleTriggers", typeof(TriggerTimedTriggerMultipleTriggers));
		gui.tideControlPrefab = Prefab("TideControl", typeof(TideControlDetails));
		gui.triggerRaiseTidePrefab = Prefab("TriggerRaiseTide", typeof(AudioSource), typeof(TriggerRaiseTideDetails));
		// The raise and lower tide triggers share the "weeeee" clip.
		gui.triggerRaiseTidePrefab.GetComponent<TriggerRaiseTideDetails>().activateSfx = Clip("weeeee");
		gui.triggerLowerTidePrefab = Prefab("TriggerLowerTide", typeof(AudioSource), typeof(TriggerLowerTideDetails));
		gui.triggerLowerTidePrefab.GetComponent<TriggerLowerTideDetails>().activateSfx = Clip("weeeee");
		gui.changePowerPrefab = Prefab("ChangePower", typeof(ChangePowerDetails));
		gui.energyLightPrefab = Prefab("EnergyLight", typeof(EnergyLight));
		// Bulb fills the EnergyLight's fields by reflection, so EnergyLight must declare every
		// field that Bulb names.
		Bulb(gui.energyLightPrefab.GetComponent<EnergyLight>());
		GameObject gauge = Prefab("Gauge", typeof(AudioSource), typeof(Gauge));
		Gauge g = gauge.GetComponent<Gauge>();
		g.energyLevel = Child(gauge, "EnergyLevel", typeof(MeshRenderer));
		g.energyLines = Child(gauge, "EnergyLines", typeof(MeshRenderer));
		// Rising and falling share one click clip.
		g.guageUpSfx = g.guageDownSfx = Clip("click");
		gui.gaugePrefab = gauge;
		GameObject claw = Prefab("SingleClaw", typeof(BoxCollider), typeof(AudioSource), typeof(SingleClawDetails));
		SingleClawDetails single = claw.GetComponent<SingleClawDetails>();
		// The attach point is placed 0.3 below the claw's origin.
		single.connectPosition = Child(claw, "ConnectPosition").At(0, -0.3f, 0);
		single.claw = Child(claw, "Claw", typeof(Animation));
		single.clawCloseSfx = Clip("click");
		gui.singleClawPrefab = claw;
		MultipleClawDetails claws = Prefab("DoubleClaw", typeof(MultipleClawDetails)).GetComponent<MultipleClawDetails>();
		// totalClaws must match the Many(2) count below.
		claws.totalClaws = 2;
		claws.claws = Many(2, i =>
		{
			// Each claw gets its own collider, sound, animation and a link back to the shared
			// MultipleClawDetails.
			GameObject c = Child(claws.gameObject, "Claw" + (i + 1), typeof(BoxCollider), typeof(AudioSource), typeof(Animation), typeof(MultipleClawClaw));
			MultipleClawClaw mc = c.GetComponent<MultipleClawClaw>();
			mc.multipleClawDetails = claws;
			mc.connectPosition = Child(c, "ConnectPosition");
			mc.clawCloseSfx = Clip("click");
			return c;
		});
		gui.doubleClawPrefab = claws.gameObject;

		// Light rays: the emitter and every stretch's sender draw their stretch with a RayDraw.
		gui.rayEmitterPrefab = Prefab("RayEmitter", typeof(LineRenderer), typeof(RayDraw), typeof(RayEmitter));
		GameObject panel = Prefab("ReflectionPanel", typeof(BoxCollider), typeof(AudioSource), typeof(LineRenderer), typeof(RayDraw), typeof(RotationParentPanel)).Tag("ReflectionsPanel");
		// The panel's collider is flattened to 0.1 in y and stays 1 across.
		panel.GetComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
		panel.GetComponent<RotationParentPanel>().rotatingSfx = Clip("click");
		Child(panel, "PanelChild", typeof(MeshRenderer), typeof(ReflectionPanelChild));
		gui.reflectionPanelPrefab = panel;
		GameObject check = Prefab("RayCheckpoint", typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource), typeof(LineRenderer), typeof(RayDraw), typeof(RayFollow));
		RayFollow follow = check.GetComponent<RayFollow>();
		// The checkpoint's light is a child object, and the two materials mark its target state.
		follow.light = Child(check, "CheckpointLight", typeof(Light));
		follow.BlueTarget = Mat("BlueTarget");
		follow.RedTarget = Mat("RedTarget");
		follow.chargedSfx = Clip("oohoo");
		gui.rayCheckpointPrefab = check;
		// Dressing uses Make, not Prefab, so its objects are active roots of the scene rather than
		// templates.
		Dressing();
	}

	static GameObject Door(string name)
	{
		GameObject go = Prefab(name, typeof(AudioSource), typeof(Door));
		Door d = go.GetComponent<Door>();
		// The upper half sits 0.386 above the origin and the lower half 0.375 below it.
		d.door = Child(go, "DoorUp", typeof(BoxCollider), typeof(MeshRenderer)).At(0, 0.386f, 0);
		d.doorDown = Child(go, "DoorDown", typeof(BoxCollider), typeof(MeshRenderer)).At(0, -0.375f, 0);
		d.openSfx = Clip("whoops");
		return go;
	}

	// A wall lever: the grab reaches its collider by the "Lever" tag; its grip animates.
	static GameObject Lever<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Prefab(name, typeof(BoxCollider), typeof(T)).Tag("Lever");
		// T must declare a public grip field that accepts a GameObject. Otherwise GetField returns
		// null and SetValue throws.
		typeof(T).GetField("grip").SetValue(go.GetComponent<T>(), Child(go, "Grip", typeof(Animation)));
		return go;
	}

	// The memory game: its main switch and four light switches, each a "Lever" the grab reaches.
	static GameObject MemoryGame()
	{
		GameObject go = Prefab("MemoryGame", typeof(BoxCollider), typeof(AudioSource), typeof(MemoryGame)).Tag("Lever");
		MemoryGame game = go.GetComponent<MemoryGame>();
		game.grip = Child(go, "Grip", typeof(Animation));
		game.switchSfx = Clip("click");
		// One effect template is shared by all four switches.
		GameObject bad = Prefab("BadSwitchEffect", typeof(ParticleSystem));
		LightSwitch[] s = Many(4, i =>
		{
			// Index i picks the colour and the x position. i = 0 gives RedSwitch at x = -1.5, and
			// i = 3 gives YellowSwitch at x = -6, with lightNumber 1 to 4.
			GameObject sw = Child(go, new[] { "Red", "Green", "Blue", "Yellow" }[i] + "Switch", typeof(BoxCollider), typeof(AudioSource), typeof(LightSwitch)).Tag("Lever").At(-1.5f * (i + 1), 0, 0);
			LightSwitch l = sw.GetComponent<LightSwitch>();
			l.memoryGame = game;
			l.lightNumber = i + 1;
			l.grip = Child(sw, "Grip", typeof(Animation));
			l.switchSfx = Clip("click");
			l.badSwitchSfx = Clip("youlose");
			l.badSwitchEffect = bad;
			Bulb(l);
			return l;
		});
		// The indices follow the colour order in the names above: 0 red, 1 green, 2 blue, 3
		// yellow.
		game.redLightSwitch = s[0];
		game.greenLightSwitch = s[1];
		game.blueLightSwitch = s[2];
		game.yellowLightSwitch = s[3];
		return go;
	}

	// A light's source, its bulb of three materials and its filament, with the on and off looks.
	public static void Bulb(MonoBehaviour light)
	{
		GameObject go = light.gameObject;
		GameObject bulb = Child(go, "Bulb", typeof(MeshRenderer));
		// The bulb's renderer gets three materials, Glass1 to Glass3.
		bulb.GetComponent<Renderer>().materials = Many(3, i => Mat("Glass" + (i + 1)));
		GameObject filament = Child(go, "Filament", typeof(MeshRenderer));
		// The filament starts with the on material. The off material goes into the filamentOFF
		// field.
		filament.GetComponent<Renderer>().material = Mat("FilamentOn");
		var values = new (string, object)[] { ("lightSource", Child(go, "LightSource", typeof(Light)).GetComponent<Light>()), ("bulb", bulb), ("filament", filament), ("filamentOFF", Mat("FilamentOff")) };
		// Each name is looked up as a public field on the light's own type. A missing field makes
		// GetField return null and SetValue throw.
		foreach (var (field, value) in values) light.GetType().GetField(field).SetValue(light, value);
		// This fills six fields, lightMat1ON and lightMat1OFF through lightMat3OFF, each with a
		// material of the matching name.
		for (int i = 1; i <= 3; i++)
			foreach (string state in new[] { "ON", "OFF" })
				light.GetType().GetField("lightMat" + i + state).SetValue(light, Mat("Light" + i + state));
	}

	// The gun and the cube have colliders, so they stand below the level, out of the beams' and blasts' way.
	static void Dressing()
	{
		Make("LaserManager", typeof(LaserManager));
		// y = -60 keeps the collider far below the level's play space.
		GameObject gun = Make("Gun", typeof(BoxCollider), typeof(LaserGunSettings)).At(-4, -60, 20);
		Child(gun, "LaserGun", typeof(MeshRenderer));
		AutoPan pan = Make<AutoPan>("SecurityCamera").At(-2, 30, 20);
		pan.CableModel = Child(pan.gameObject, "Cable", typeof(MeshRenderer));
		pan.CameraModel = Child(pan.gameObject, "CameraModel", typeof(MeshRenderer));
		pan.SwivelModel = Child(pan.gameObject, "Swivel", typeof(MeshRenderer));
		TurretLevelIndicatorRotation turret = Make<TurretLevelIndicatorRotation>("TurretIndicators");
		turret.indicators = Many(4, i => Child(turret.gameObject, "Indicator" + (i + 1), typeof(MeshRenderer)));
		// The "trigger"-tagged target stands 10 units along x from the particle at (0, 30, 20).
		Make("ParticleTarget").Tag("trigger").At(10, 30, 20);
		Make("Particle", typeof(ParticleSystem), typeof(MoveParticle)).At(0, 30, 20);
		Make("CursorLight", typeof(Light), typeof(CursorTrackingLight));
		Make("Cube", typeof(BoxCollider), typeof(MeshRenderer), typeof(CubeMove)).At(4, -60, 20);
		// The aspect-ratio choice is set right after AddComponent, while Awake is still held.
		Make<SetupScale>("ScaledTexture", typeof(GUITexture)).aspectRatioTypeInEditorMode = SetupScale.AspectRatioExtended.iPhones;
		Make("SnapView", typeof(SnapView));
	}
}
