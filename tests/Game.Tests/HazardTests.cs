// Gadgets, boulders, enemies, hazards and pickups (J11-J14), played through examples/Play on
// World1Levels/2 (tools), 12 (boulders), 13 (enemies), 14 (hazards), 15 (water) and 16 (camera, gun,
// lasers, quake, leak, teleporter), and their rules.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

public class HazardTests
{
	static string Show(string o, string name, int i = 0) => Shows(o, name)[i];

	static int Loads(string o) => Regex.Matches(o, "scene: GameScene\n").Count;

	// J11: the lamp, the eagle eye and the grab toggle (a grab that catches nothing drops when its
	// animation ends; one stuck to a boulder turns into the carry animation and sound); aiming draws
	// the crosshair, a click throws (a charge gone at once) and 1.2 s later the boulder over the mole
	// bursts and its dirt is dug; a second bomb is cancelled, its charge lost; at 0 the button hides
	// until a pickup; eagle eye off after a throw aimed under it (cleared 2.2 s on) gives the mole's
	// view back; paused, nothing reacts.
	[Fact]
	public void J11GadgetsLightFrameGrabAndThrowDynamite()
	{
		string o = Course(2, "show ButtonExplode\nshow DynamicDirt\n" +
			"tap Headlamp\nframes 1\nstatic GameGUI.lightOn\nshow ButtonHeadLamp\ntap Headlamp\nframes 1\nstatic GameGUI.lightOn\nshow ButtonHeadLamp\n" +
			"tap BlowStuffUp\nframes 1\ndraw\nshow Main Camera\nmouse 960 1070\nframes 30\nshow Boulder(Clone)\ntap Mouse0\nstatic GameGUI.dynamite\n" +
			"frames 75\nshow Boulder(Clone)\nshow DynamicDirt\nshow DynamiteExplode(Clone)\nframes 60\n" +
			"tap BlowStuffUp\nframes 1\ntap Mouse0\nframes 1\nshow ButtonExplode\ntap BlowStuffUp\nframes 90\nshow DynamiteMarker\nstatic GameGUI.dynamite\n" +
			"tap BlowStuffUp\nframes 1\ndraw\nsend Dynamite1(Clone) OnTriggerEnter Miko\nframes 1\nshow ButtonExplode\n" +
			"tap EagleEye\nshow Main Camera\ntap EagleEye\nshow Main Camera\ntap Grab\nshow CarrySphere\ntap Grab\nshow CarrySphere\n" +
			"tap Grab\nframes 65\nshow CarrySphere\ntap Grab\nsend CarrySphere OnCollisionEnter Boulder(Clone)\nframes 65\nshow MikoAnimation\nshow Miko\n" +
			"tap EagleEye\ntap BlowStuffUp\nframes 1\ntap Mouse0\nframes 140\ntap EagleEye\nshow Main Camera\ntap Cancel\nframes 1\ntap Headlamp\nframes 1\nstatic GameGUI.lightOn\nshow Gadgets\n");
		Assert.Contains("anchors (0.9, 0.4)", Show(o, "ButtonExplode"));
		Assert.Contains("GameGUI.lightOn = True\n", o);
		Assert.Contains("sprite HeadLamp_Off", Show(o, "ButtonHeadLamp"));
		Assert.Contains("sprite HeadLamp_On", Show(o, "ButtonHeadLamp", 1));
		Assert.Contains("CameraFollow.target = CenterObject\n  CameraFollow.targetOffset = (0, -1, -7.256)\n  CameraFollow.followSpeed = 2\n", Show(o, "Main Camera", 1));
		Assert.Contains("CameraFollow.target = Miko\n  CameraFollow.targetOffset = (0, 0.5, -4)\n  CameraFollow.followSpeed = 6\n", Show(o, "Main Camera", 2));
		Assert.Contains("active True", Show(o, "CarrySphere"));
		Assert.Contains("active False", Show(o, "CarrySphere", 1));
		Assert.Contains("active False", Show(o, "CarrySphere", 2));
		Assert.Contains("Animation plays Anim_Fly_Horizontal_Carry_001", Show(o, "MikoAnimation"));
		Assert.Contains("AudioSource clip weeeee, playing True", Show(o, "Miko"));
		Assert.Single(Regex.Matches(o, "texture: CrossHair\n"));
		Assert.Contains("targetOffset = (0, 0.5, -3)", Show(o, "Main Camera"));
		Assert.Equal(new[] { -17f, 42.01f, 20.2f }, Position(Show(o, "Boulder(Clone)")));
		Assert.Contains("GameGUI.dynamite = 1\n", o);
		Assert.Equal(-11f, Position(Show(o, "Boulder(Clone)", 1))[0]);
		Assert.NotEqual(Regex.Match(Show(o, "DynamicDirt"), @"\d+ vertices").Value, Regex.Match(Show(o, "DynamicDirt", 1), @"\d+ vertices").Value);
		Assert.Contains("ButtonExplode: active False", Show(o, "ButtonExplode", 1));
		Assert.Contains("DynamiteMarker: active True, position (-100, -100, -100)", o);
		Assert.Contains("GameGUI.dynamite = 0\n", o);
		Assert.Contains("ButtonExplode: active True", Show(o, "ButtonExplode", 2));
		Assert.Contains("CameraFollow.target = Miko\n  CameraFollow.targetOffset = (0, 0.5, -4)\n", Show(o, "Main Camera", 3));
		Assert.Contains("SHOW PAUSE MENU\nGameGUI.lightOn = False\nGadgets: active False", o);
		Assert.DoesNotContain("error", o);
	}

	// J12: boulders fall down the open shaft; the blade rings on rock; one bursts from above on the rat
	// (its chunk drops), the next on the mole, whose level restarts; the one resting on dirt stays.
	[Fact]
	public void J12FallingBoulderKillsTheRatThenTheMole()
	{
		string o = Course(12, "show Boulder(Clone)\nsend MikoBlade OnCollisionEnter DynamicRock\nshow MikoBlade\n" +
			"send RatEnemyHead OnTriggerEnter Boulder(Clone)\nframes 1\nshow RatEnemy(Clone)\nshow RatEnemy_ratExplodeEffectPrefab(Clone)\nshow BoulderChunk\n" +
			"send MikoHead OnTriggerEnter Boulder(Clone)\nframes 1\nshow MikoAnimation\nshow Boulder(Clone)\nframes 200\n");
		float[] falling = Position(Show(o, "Boulder(Clone)"));
		Assert.True(falling[0] == -16f && falling[1] < 42f);
		Assert.Contains("AudioSource clip click, playing True", Show(o, "MikoBlade"));
		Assert.Contains("no object RatEnemy(Clone)\nRatEnemy_ratExplodeEffectPrefab(Clone): active True", o);
		Assert.True(Position(Show(o, "BoulderChunk"))[1] < falling[1]);
		Assert.Contains("Animation plays Anim_Death_001", Show(o, "MikoAnimation"));
		Assert.Equal(new[] { -12f, 41.01f, 20.2f }, Position(Show(o, "Boulder(Clone)", 1)));
		Assert.Equal(2, Loads(o));
	}

	// J13: the rat walks left, turns right at the enemy collider; the teleporter waits while the skunk
	// stands on its target; the skunk chases the mole it sees, then the bat is sent; the ghost bat is
	// hidden; the rat's punch knocks the mole back 0.8 s later; in the next lives the alligator, the bat and the skunk kill; in
	// the fifth, boulders falling from above kill the bat (it bursts with a cry), the alligator, the skunk.
	[Fact]
	public void J13EnemiesPatrolChaseTeleportAndKill()
	{
		string o = Course(13, "show RatEnemy(Clone)\nframes 30\nshow RatEnemy(Clone)\nsend RatEnemy(Clone) OnTriggerStay EnemyCollider(Clone)\nframes 30\nshow RatEnemy(Clone)\n" +
			"send EnemyTeleporter(Clone) OnTriggerStay Bat(Clone)\nshow Bat(Clone)\nsend SkunkSight OnTriggerEnter Miko\nframes 30\nshow Skunk(Clone)\n" +
			"send EnemyTeleporter(Clone) OnTriggerStay Bat(Clone)\nshow Bat(Clone)\nsend RatEnemyAttack OnTriggerEnter Miko\nframes 1\nshow RatEnemy(Clone)\n" +
			"frames 55\nshow Miko\nshow GhostBat(Clone)\nframes 200\nsend AlligatorAttack OnTriggerEnter Miko\nframes 2\nshow Alligator(Clone)\nshow MikoAnimation\nframes 130\n" +
			"send BatAttack OnTriggerEnter Miko\nframes 2\nshow Bat(Clone)\nframes 130\nsend SkunkAttack OnTriggerEnter Miko\nframes 40\nshow Skunk(Clone)\nshow LaserExplode(Clone)\n" +
			"frames 35\nsend BatHead OnTriggerEnter Boulder(Clone)\nframes 1\nsend AlligatorHead OnTriggerEnter Boulder(Clone)\nframes 1\nsend SkunkHead OnTriggerEnter Boulder(Clone)\nframes 1\n" +
			"show Bat_batExplodeEffectPrefab(Clone)\nshow Alligator_alligatorExplodeEffectPrefab(Clone)\nshow Skunk_skunkExplodeEffectPrefab(Clone)\nshow Boulder(Clone)\n");
		float[] rat = Enumerable.Range(0, 3).Select(i => Position(Show(o, "RatEnemy(Clone)", i))[0]).ToArray();
		Assert.True(rat[1] < rat[0] && rat[2] > rat[1]);
		Assert.NotEqual(new[] { -5f, 37.5f, 20.2f }, Position(Show(o, "Bat(Clone)")));
		Assert.True(Position(Show(o, "Skunk(Clone)"))[0] < -5.5f);
		Assert.Contains("Animator [[Moving, True]", Show(o, "Skunk(Clone)"));
		Assert.Equal(new[] { -5f, 37.5f, 20.2f }, Position(Show(o, "Bat(Clone)", 1)));
		Assert.Contains("Animation plays Anim_Attack_001", Show(o, "RatEnemy(Clone)", 3));
		Assert.True(Position(Show(o, "Miko"))[0] < -17.5f);
		Assert.Contains("Animation plays Attack_002", Show(o, "Alligator(Clone)"));
		Assert.Contains("Renderer off", Show(o, "GhostBat(Clone)"));
		Assert.InRange(Position(Show(o, "Bat(Clone)", 2))[0], -17.1f, -16.9f);
		Assert.Contains("Animation plays Jump_001", Show(o, "Skunk(Clone)", 1));
		Assert.Contains("LaserExplode(Clone): active True", o);
		Assert.Contains("AudioSource clip youlose, playing True", Show(o, "Bat_batExplodeEffectPrefab(Clone)"));
		Assert.Equal(new[] { -7f, 37.6f, 20.7f }, Position(Show(o, "Alligator_alligatorExplodeEffectPrefab(Clone)")));
		Assert.Equal(new[] { -5f, 37.5f, 20.7f }, Position(Show(o, "Skunk_skunkExplodeEffectPrefab(Clone)")));
		Assert.Contains("error: show Boulder(Clone): no object", o);
		Assert.Equal(5, Loads(o));
	}

	// J14: pickups count once (three dynamite in one); the mine armed by the mole's head clears the skunk
	// and the boulder near it; the laser slides and burns the rat; the atom ball bursts on rock, not on an
	// enemy; the press closes; the detector grows; a bullet that hits is gone 2 s later; one hitting the
	// mole kills it. Next life: lava kills the skunk; the tiny mine the mole touches kills it.
	[Fact]
	public void J14HazardsAndPickups()
	{
		string o = Course(14, "send Dynamite1(Clone) OnTriggerEnter Miko\nsend Dynamite1(Clone) OnTriggerEnter Miko\nstatic GameGUI.dynamite\nsend Dynamite3(Clone) OnTriggerEnter Miko\nstatic GameGUI.dynamite\n" +
			"send SnorkelFin(Clone) OnTriggerEnter Miko\nsend SnorkelFin(Clone) OnTriggerEnter Miko\nshow Miko\nshow LaserEmitter\n" +
			"send PlasmaBall(Clone) OnCollisionEnter Skunk(Clone)\nshow PlasmaBall(Clone)\nsend PlasmaBall(Clone) OnCollisionEnter DynamicRock\nshow PlasmaBall(Clone)\n" +
			"send Miko OnTriggerStay PressOuter\nframes 15\nshow LeftWing\nsend Mine(Clone) OnTriggerEnter MikoHead\nframes 60\nshow Mine(Clone)\nframes 15\n" +
			"show Mine(Clone)\nshow Skunk(Clone)\nshow Boulder(Clone)\nshow MineTinyExplode(Clone)\nshow LaserEmitter\nshow RatEnemy(Clone)\nshow DetectorCircle\n" +
			"show Bullet(Clone)\nsend Bullet(Clone) OnCollisionEnter DynamicRock\nframes 119\nshow Bullet(Clone)\nframes 2\nshow Bullet(Clone)\n" +
			"send Bullet(Clone) OnCollisionEnter Miko\nstatic MachineGun.isHit\nframes 130\nstatic MachineGun.isHit\n" +
			"send Skunk(Clone) OnParticleCollision LavaEmitter(Clone)\nsend TinyMine(Clone) OnTriggerEnter MikoHead\nframes 45\nshow Skunk_skunkExplodeEffectPrefab(Clone)\nshow TinyMineTinyExplode(Clone)\nframes 130\n");
		Assert.Contains("GameGUI.dynamite = 1\nGameGUI.dynamite = 4\n", o);
		Assert.Contains("PlayerMove.maxSpeed = 14.4\n", o);
		Assert.Contains("PlasmaBall(Clone): active True", Show(o, "PlasmaBall(Clone)"));
		Assert.Contains("PlasmaBall(Clone): active False", Show(o, "PlasmaBall(Clone)", 1));
		Assert.True(Position(Show(o, "LeftWing"))[0] > -10.9f);
		foreach (string gone in new[] { "Mine", "Skunk", "Boulder", "RatEnemy" }) Assert.Contains("error: show " + gone + "(Clone): no object", o);
		Assert.Equal(new[] { -14f, 40f, 20.7f }, Position(Show(o, "MineTinyExplode(Clone)")));
		Assert.True(Position(Show(o, "LaserEmitter", 1))[0] > Position(Show(o, "LaserEmitter"))[0]);
		Assert.Matches(@"scale \(\d\.\d+, ", Show(o, "DetectorCircle"));
		float hit = Position(Show(o, "Bullet(Clone)"))[0];
		Assert.InRange(Position(Show(o, "Bullet(Clone)", 1))[0], hit - 20f, hit - 19.5f);
		Assert.True(Position(Show(o, "Bullet(Clone)", 2))[0] > hit - 18f);
		Assert.Contains("MachineGun.isHit = True\nscene: GameScene\n", o);
		Assert.Equal(new[] { -14f, 40f, 20.7f }, Position(Show(o, "Skunk_skunkExplodeEffectPrefab(Clone)")));
		Assert.Equal(new[] { -18f, 42.3f, 20.7f }, Position(Show(o, "TinyMineTinyExplode(Clone)")));
		Assert.Equal(3, Loads(o));
	}

	// J14 water: it rises by its step up to y 26; the bubbles take 2 and 5 s off the drowning time,
	// never below 0.1; 7 s under water the mole drowns (counted) and the level restarts.
	[Fact]
	public void WaterRisesBubblesGiveAirAndTheMoleDrownsAfterSevenSeconds()
	{
		string o = Course(15, "frames 120\nstatic GameGUI.drowningTime\nsend TinyBubble(Clone) OnTriggerEnter Miko\nstatic GameGUI.drowningTime\n" +
			"send BigBubble(Clone) OnTriggerEnter Miko\nstatic GameGUI.drowningTime\nframes 240\nshow Water\nframes 170\nprefs\nframes 60\nshow MikoAnimation\nprefs\n");
		Assert.Contains("GameGUI.drowningTime = 2.167\nGameGUI.drowningTime = 0.167\nGameGUI.drowningTime = 0.1\n", o);
		Assert.Contains("Water: active True, position (0, 26, 0)", o);
		Assert.Matches(@"^(?!(.|\n)*Drowned(.|\n)*MikoAnimation)(.|\n)*Anim_Death_002(.|\n)*Drowned = 1\n", o);
	}

	// A bubble's inner light shines at night only.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BubbleLightOnlyAtNight(bool night)
	{
		Engine.Reset();
		GameGUI.isNight = night;
		AirBubble bubble = new GameObject("Bubble").AddComponent<AirBubble>();
		bubble.innerLight = new GameObject("InnerLight", typeof(Light));
		Frames(1);
		GameGUI.isNight = false;
		Assert.Equal(night, bubble.innerLight.activeSelf);
	}

	// A missing tool leaves no hole: shown buttons take slots 1, 2... in order, also after a repacking.
	[Theory]
	[InlineData(true, true, true, true, "1234")]
	[InlineData(false, true, false, true, "-1-2")]
	[InlineData(true, false, true, false, "1-2-")]
	[InlineData(false, false, false, true, "---1")]
	public void ToolsPackIntoSlotsInOrder(bool lamp, bool eye, bool grab, bool bomb, string slots)
	{
		Engine.Reset();
		CGadgets g = new GameObject("Gadgets", typeof(RectTransform)).AddComponent<CGadgets>();
		foreach (var f in typeof(CGadgets).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			GameObject go = new GameObject(f.Name, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
			go.GetComponent<RectTransform>().anchorMin = new Vector2(f.Name[f.Name.Length - 1] - '0', 0);
			f.SetValue(g, go);
		}
		g.HeadLamp_Flag = g.EagleEye_Flag = g.Grab_Flag = g.Explode_Flag = true;
		g.ShowButtons();
		(g.HeadLamp_Flag, g.EagleEye_Flag, g.Grab_Flag, g.Explode_Flag) = (lamp, eye, grab, bomb);
		g.ShowButtons();
		GameObject[] buttons = { g.ButtonHeadLamp, g.ButtonEagleEye, g.ButtonGrab, g.ButtonExplode };
		Assert.Equal(slots, string.Concat(buttons.Select(b => b.activeSelf ? b.GetComponent<RectTransform>().anchorMin.x.ToString() : "-")));
	}

	// A moving boulder kills only from more than 0.5 above a head (the alligator's: no more than 0.3
	// below it); from the side or resting it does nothing.
	[Theory]
	[InlineData("Rat", 0.6f, 5f, true)]
	[InlineData("Rat", 0.4f, 5f, false)]
	[InlineData("Rat", 2f, 0f, false)]
	[InlineData("Bat", 0.6f, 5f, true)]
	[InlineData("Bat", 0.5f, 5f, false)]
	[InlineData("Skunk", 0.6f, 5f, true)]
	[InlineData("Skunk", 0f, 5f, false)]
	[InlineData("Alligator", -0.2f, 5f, true)]
	[InlineData("Alligator", -0.4f, 5f, false)]
	public void MovingBoulderFromAboveKillsHeads(string enemy, float above, float speed, bool dies)
	{
		Engine.Reset();
		GameGUI.gamePlaying = true;
		Type details = Type.GetType(enemy + "EnemyDetails, Game"), head = Type.GetType(enemy + "HeadCollider, Game");
		Component d = new GameObject(enemy).Off().AddComponent(details), h = new GameObject("Head", typeof(SphereCollider)).At(0, 10, 0).AddComponent(head);
		details.GetField(char.ToLower(enemy[0]) + enemy.Substring(1) + "ExplodeEffectPrefab").SetValue(d, new GameObject("Dead"));
		head.GetFields()[0].SetValue(h, d);
		GameObject boulder = new GameObject("Boulder", typeof(Rigidbody), typeof(SphereCollider)).At(0, 10 + above, 0).Tag("Boulder");
		boulder.AddComponent<BoulderDetails>().explodeEffectPrefab = new GameObject("Burst");
		boulder.GetComponent<Rigidbody>().velocity = Vector3.down * speed;
		h.SendMessage("OnTriggerEnter", boulder.GetComponent<Collider>());
		Assert.Equal(dies, GameObject.Find("Dead(Clone)") != null);
		Assert.Equal(dies, GameObject.Find("Burst(Clone)") != null);
	}

	// A ghost bat does nothing on contact while it is unseen; seen again, it eats the mole.
	[Fact]
	public void GhostBatIsHarmlessWhileUnseen()
	{
		Engine.Reset();
		GameGUI.gamePlaying = true;
		GameGUI.gamePaused = GameGUI.playerDied = GameGUI.bloodExplode = false;
		GameObject mole = new GameObject("Miko", typeof(CapsuleCollider)).Tag("Player");
		GameObject bat = new GameObject("GhostBat", typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource)).Off();
		BatEnemyDetails d = bat.AddComponent<BatEnemyDetails>();
		d.ghost = true;
		d.ghostTime = 0.5f;
		EnemyAI ai = bat.AddComponent<EnemyAI>();
		ai.batEnemy = d;
		ai.attackBounds = new GameObject("Attack", typeof(SphereCollider), typeof(TriggerParent));
		bat.SetActive(true);
		Frames(35);
		ai.attackBounds.SendMessage("OnTriggerEnter", mole.GetComponent<Collider>());
		Frames(1);
		Assert.True(d.isGhostOn());
		Assert.False(GameGUI.playerDied);
		Frames(30);
		ai.attackBounds.SendMessage("OnTriggerEnter", mole.GetComponent<Collider>());
		Frames(1);
		Assert.False(d.isGhostOn());
		Assert.True(GameGUI.playerDied && GameGUI.bloodExplode);
	}

	// The rat walks left, turns at an enemy collider, ignores the next one for 0.3 s, then obeys it;
	// a boulder ahead turns it too.
	[Fact]
	public void RatIgnoresASecondEnemyColliderWithinPointThreeSeconds()
	{
		Engine.Reset();
		GameGUI.gamePlaying = true;
		GameObject rat = new GameObject("Rat", typeof(Rigidbody), typeof(CapsuleCollider), typeof(RatEnemyDetails));
		rat.GetComponent<Rigidbody>().useGravity = false;
		Collider Turn(int direction)
		{
			GameObject c = new GameObject("Turn", typeof(BoxCollider), typeof(EnemyCollider)).At(0, 50, 0).Tag("EnemyCollider");
			c.GetComponent<EnemyCollider>().direction = direction;
			return c.GetComponent<Collider>();
		}
		Collider right = Turn(1), left = Turn(0);
		float Heading() { Frames(4); return Mathf.Sign(rat.GetComponent<Rigidbody>().velocity.x); }
		Assert.Equal(-1, Heading());
		rat.SendMessage("OnTriggerStay", right);
		Assert.Equal(1, Heading());
		rat.SendMessage("OnTriggerStay", left);
		Assert.Equal(1, Heading());
		Thread.Sleep(350);
		rat.SendMessage("OnTriggerStay", left);
		Assert.Equal(-1, Heading());
		new GameObject("Boulder", typeof(BoxCollider)).At(rat.transform.position.x - 1.2f, 0, 0).Tag("Boulder");
		Assert.Equal(1, Heading());
	}

	// The blast reaches what its box is within explodeSize of: enemies, boulders, the mole.
	[Theory]
	[InlineData(2.4f, true)]
	[InlineData(2.6f, false)]
	public void MineClearsWhatIsInItsRadius(float distance, bool cleared)
	{
		Engine.Reset();
		GameGUI.playerDied = false;
		MineDetails mine = new GameObject("Mine", typeof(SphereCollider)).AddComponent<MineDetails>();
		mine.explodeSize = 2f;
		mine.tinyExplodeEffectPrefab = new GameObject("Bang");
		GameObject Thing(string tag, float x, float y) => new GameObject(tag, typeof(BoxCollider)).At(x, y, 0).Tag(tag);
		GameObject enemy = Thing("Enemy", distance, 0), boulder = Thing("Boulder", -distance, 0);
		Thing("Player", 0, distance);
		mine.ExplodeThings();
		Frames(1);
		Assert.Equal(new[] { cleared, cleared, cleared, true }, new[] { enemy == null, boulder == null, GameGUI.playerDied, mine == null });
	}

	// Course 16: each object line's template appears and acts. The gun aims at the mole (its target
	// shows) until the camera's sweep catches it; the lasers switch (the trigger laser off for good with a
	// key), the rotary one turns, leak and quake start after their delay, the teleporter moves the boulder.
	[Fact]
	public void Course16CameraGunLasersQuakeLeakAndTeleporter()
	{
		string o = Course(16, "static GameGUI.targetingCount\nshow Target\nshow StaticLaserBeam\nshow WaterLeak(Clone)\nshow RotaryLaserHead\nshow CcCamHead\n" +
			"show OilTank(Clone)\nshow SteelWall(Clone)\nshow UnderwaterBubbles(Clone)\nsend BoulderTeleporter(Clone) OnTriggerStay Boulder(Clone)\nshow Boulder(Clone)\n" +
			"frames 60\nshow StaticLaserBeam\nshow TriggerLaserBeam\nshow WaterLeak(Clone)\nshow RotaryLaserHead\nsend Miko OnTriggerStay Key1(Clone)\nframes 1\nshow TriggerLaserBeam\n" +
			"frames 40\nshow Main Camera\nshow Earthquake(Clone)\nframes 60\nshow Main Camera\nshow Earthquake(Clone)\nshow StaticLaserBeam\n" +
			"frames 120\nshow CcCamHead\nstatic GameGUI.targetingCount\nshow Target\nframes 60\n");
		string Seen(string name, string what, int n) => string.Join(" ", Enumerable.Range(0, n).Select(i => Regex.Match(Show(o, name, i), what + @" (\w+)").Groups[1].Value));
		Assert.Contains("GameGUI.targetingCount = 1\nTarget: active True", o);
		Assert.Equal("False True False True False", Seen("StaticLaserBeam", "active", 3) + " " + Seen("TriggerLaserBeam", "active", 2));
		Assert.Equal("False True False True", Seen("WaterLeak(Clone)", "playing", 2) + " " + Seen("Earthquake(Clone)", "playing", 2));
		Assert.NotEqual(Regex.Match(Show(o, "RotaryLaserHead"), "LineRenderer.*").Value, Regex.Match(Show(o, "RotaryLaserHead", 1), "LineRenderer.*").Value);
		Assert.Contains("position (-18, 42.8, 16.2)", Show(o, "Main Camera"));
		Assert.DoesNotContain("position (-18, 42.8, 16.2)", Show(o, "Main Camera", 1));
		Assert.Equal(new[] { -10f, 38f, 20.2f }, Position(Show(o, "Boulder(Clone)")));
		foreach (string seen in new[] { "OilTank(Clone): active True, position (-15, 39, 20.2)", "rotation (90, 0, 0)", "scale (1, 2, 1)", "rotation (270, 0, 0)", "rotation (0, 183" })
			Assert.Contains(seen, o);
		// Caught in the camera's ray, the mole dies: the gun stops aiming, the level restarts.
		Assert.Contains("rotation (0, 270, 0)", Show(o, "CcCamHead", 1));
		Assert.Contains("GameGUI.targetingCount = 0\nTarget: active False", o);
		Assert.Equal(2, Loads(o));
		Assert.DoesNotContain("error", o);
	}
}
