// The game scene's hazards (the templates GameGUI's object lines place: moving laser, machine gun,
// press, noise detector, enemy and boulder teleporters, camera, lasers, earthquake, leak, bubbles,
// oil tank, steel wall) and what enemies and burst boulders hold.
using UnityEngine;

public static partial class Scenes
{
	static void HazardPrefabs(GameGUI gui)
	{
		// The mole's head and blade are triggers that a laser's ray passes by.
		foreach (Transform part in gui.miko.transform)
			if (part.tag == "Player2") part.gameObject.layer = 2;
		gui.ghostBatEnemyPrefab.GetComponent<BatEnemyDetails>().ghost = true;
		foreach (GameObject bat in new[] { gui.batEnemyPrefab, gui.ghostBatEnemyPrefab })
		{
			GameObject fx = bat.GetComponent<BatEnemyDetails>().batExplodeEffectPrefab;
			fx.AddComponent<AudioSource>();
			fx.AddComponent<BatExplode>().batDeathSfx = Clip("youlose");
			bat.AddComponent<MeshRenderer>();
		}
		// Nothing would hold a plasma ball on its floor (the stand-in solves no collisions).
		gui.plasmaBallPrefab.GetComponent<Rigidbody>().useGravity = false;
		gui.enemyTeleporterPrefab = Prefab("EnemyTeleporter", typeof(BoxCollider), typeof(EnemyTeleporterDetails));
		gui.enemyTeleporterPrefab.GetComponent<Collider>().isTrigger = gui.enemyColliderPrefab.GetComponent<Collider>().isTrigger = true;
		// A burst boulder leaves a chunk that drops at once and passes the mole and the enemies.
		Child(gui.boulderPrefab.GetComponent<BoulderDetails>().explodeEffectPrefab, "BoulderChunk", typeof(Rigidbody), typeof(SphereCollider), typeof(ImpulseBoulder), typeof(IgnoreCharacterCollisions));

		// The laser's emitter slides between two points of its root; its beam leaves along -z.
		GameObject laser = Prefab("MovingLaser");
		MovingLaser emitter = Child(laser, "LaserEmitter", typeof(LineRenderer), typeof(AudioSource), typeof(MovingLaser)).GetComponent<MovingLaser>();
		emitter.GetComponent<LineRenderer>().SetVertexCount(2);
		emitter.laserShootPoint = Child(emitter.gameObject, "LaserShootPoint");
		emitter.dummyStartPos = Child(laser, "LaserStart").transform;
		emitter.dummyEndPos = Child(laser, "LaserEnd").transform;
		emitter.sirenSfx = Clip("heweeee");
		emitter.batExplodeEffectPrefab = Prefab("LaserHitExplode", typeof(ParticleSystem));
		gui.movingLaserPrefab = laser;

		GameObject gun = Prefab("MachineGun", typeof(BoxCollider), typeof(MeshRenderer), typeof(MachineGun)).Tag("Gun");
		MachineGun mg = gun.GetComponent<MachineGun>();
		mg.shootPoint = Child(gun, "GunShootPoint").transform;
		mg.bulletPrefab = Prefab("Bullet", typeof(SphereCollider), typeof(MeshRenderer), typeof(Bullet));
		gui.machineGunPrefab = gun;

		// Two wings closing on the middle, the gap between them and the space around them.
		GameObject press = Prefab("PressMachine", typeof(PressMachine));
		press.GetComponent<PressMachine>().wings = new[] { Child(press, "LeftWing", typeof(BoxCollider), typeof(MeshRenderer)).At(-1, 0, 0).transform, Child(press, "RightWing", typeof(BoxCollider), typeof(MeshRenderer)).At(1, 0, 0).transform };
		Child(press, "PressInner", typeof(BoxCollider)).Tag("innerPressWingDetector");
		Child(press, "PressOuter", typeof(BoxCollider)).Tag("outerPressWingDetector");
		gui.pressMachinePrefab = press;

		GameObject detector = Prefab("NoiseDetector", typeof(MeshRenderer));
		Child(detector, "DetectorCircle", typeof(SphereCollider), typeof(NoiseDetector)).Tag("circleDetector");
		gui.noiseDetectorPrefab = detector;

		// A camera and a rotary laser turn their head on a fixed mount; a static laser switches its beam.
		gui.ccCameraPrefab = Prefab("CcCamera");
		Child(gui.ccCameraPrefab, "CcCamHead", typeof(MeshRenderer), typeof(CcCam));
		gui.rotaryLaserPrefab = Prefab("RotaryLaser");
		Child(gui.rotaryLaserPrefab, "RotaryLaserHead", typeof(LineRenderer), typeof(RotaryLaser)).GetComponent<LineRenderer>().SetVertexCount(2);
		gui.staticLaserPrefab = StaticLaser("StaticLaser");
		gui.triggerLaserPrefab = StaticLaser("TriggerLaser");
		gui.earthquakePrefab = Prefab("Earthquake", typeof(AudioSource), typeof(Earthquake));
		gui.earthquakePrefab.GetComponent<AudioSource>().clip = Clip("dirtslide");
		gui.waterLeakPrefab = Prefab("WaterLeak", typeof(ParticleSystem), typeof(WaterLeak));
		gui.underwaterBubblesPrefab = Prefab("UnderwaterBubbles", typeof(ParticleSystem));
		gui.oilTankPrefab = Prefab("OilTank", typeof(CapsuleCollider), typeof(MeshRenderer));
		gui.steelWallPrefab = Prefab("SteelWall", typeof(BoxCollider), typeof(MeshRenderer));
		gui.boulderTeleporterPrefab = Prefab("BoulderTeleporter", typeof(BoxCollider), typeof(BoulderTeleporterDetails));
		gui.boulderTeleporterPrefab.GetComponent<Collider>().isTrigger = true;
	}

	// The beam that kills the mole in it (PlayerMove's "staticLaser" trigger) and what switches it.
	static GameObject StaticLaser(string name)
	{
		GameObject go = Prefab(name, typeof(StaticLaser));
		go.GetComponent<StaticLaser>().laser = Child(go, name + "Beam", typeof(BoxCollider), typeof(MeshRenderer)).Tag("staticLaser");
		go.GetComponent<StaticLaser>().laser.GetComponent<Collider>().isTrigger = true;
		return go;
	}
}
