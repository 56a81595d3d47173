// The game scene's hazards (the templates GameGUI's object lines place: moving laser, machine gun,
// press, noise detector, enemy teleporter) and what enemies, mines, bubbles and burst boulders hold.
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
		}
		MineTimes(gui.minePrefab, 1f, 2f);
		MineTimes(gui.tinyMinePrefab, 0.5f, 1f);
		gui.tinyBubblePrefab.GetComponent<AirBubble>().subtractTime = 2f;
		gui.bigBubblePrefab.GetComponent<AirBubble>().subtractTime = 5f;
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
	}

	static void MineTimes(GameObject mine, float explodeTime, float explodeSize)
	{
		MineDetails details = mine.GetComponent<MineDetails>();
		details.explodeTime = explodeTime;
		details.explodeSize = explodeSize;
	}
}
