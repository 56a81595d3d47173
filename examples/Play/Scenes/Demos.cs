// The demo scenes: the voxel terrains (Planet, DCWorld, Terrain, TerrainGenerator), the sticky
// stick demo and the mesh particles.
using UnityEngine;
using StickyStickStuckPackage;

public static partial class Scenes
{
	static void Planet()
	{
		Cam("Main Camera", true).At(0, 0, -40);
		Planetoid planet = Make<Planetoid>("Planet", typeof(PlanetGUI));
		planet.Size = 32;
		planet.Materials = new[] { Mat("Planet") };
	}

	static void DCWorldScene()
	{
		GameObject player = Cam("Main Camera", true).At(8, 8, 8);
		DCWorld world = Make<DCWorld>("DCWorld");
		world.playerController = player.transform;
		world.Materials = new[] { Mat("DCWorld") };
	}

	static void Terrain()
	{
		Cam("Main Camera", true).At(16, 24, -16);
		Make("Terrain", typeof(DrareriaDensity), typeof(DrareriaTerrain));
	}

	static void TerrainGenerator()
	{
		Cam("Main Camera", true).At(16, 24, -16);
		TerrainDensityGenerator gen = Make<TerrainDensityGenerator>("TerrainGenerator");
		gen.myMaterial = Mat("Terrain");
		gen.noiseStrengths = new[] { 8f, 4f, 2f };
		gen.LowestOctaveFrequency = 0.1f;
		gen.size = 32;
		gen.block_size = 16;
	}

	static void StickyStick()
	{
		GameObject stickman = Make("Stickman", typeof(Rigidbody), typeof(BoxCollider), typeof(MoveStickyObject));
		Cam("Main Camera", true).At(0, 3, -8).AddComponent<CamLookAtObject>().lookAtGameObject = stickman;
		GameObject bow = Child(stickman, "Bow", typeof(Animation));
		ShootBow shoot = Child(bow, "ShootPoint", typeof(ShootBow)).GetComponent<ShootBow>();
		shoot.arrow = Prefab("Arrow", typeof(Rigidbody), typeof(CapsuleCollider), typeof(StickyStickStuck));
		Make<DrawRope>("Rope").points = Many(3, i => Make("RopePoint" + (i + 1)).At(i, 4, 0));
		Make<ShowText>("Help").text = new[] { "Arrows move, Jump shoots" };
		Make("GUI Visualizer", typeof(StickyStickStuckVisualizer));
		Make("PlayButton", typeof(StickmanPlayButton));
	}

	static void MeshParticlesScene()
	{
		Cam("Main Camera", true).At(0, 0, -5);
		Make("MeshParticlesDemo", typeof(MeshParticlesDemo));
	}
}

// The demo's caller: makes mesh particles from a cube's corners once the scene has started.
class MeshParticlesDemo : MonoBehaviour
{
	void Start()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = Scenes.Many(8, i => new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1));
		MeshParticles.CreateMeshParticles(new[] { mesh }, new[] { Scenes.Tex("MeshParticles") }, null, "MeshParticles",
			Vector3.zero, Quaternion.identity, 1f, new[] { Vector3.zero }, Scenes.Mat("MeshParticles"));
	}
}
