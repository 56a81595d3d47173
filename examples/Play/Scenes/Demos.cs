// The demo scenes: the voxel terrains (Planet, DCWorld, Terrain, TerrainGenerator), the sticky
// stick demo and the mesh particles.
using UnityEngine;
using StickyStickStuckPackage;
using Drareria;

public static partial class Scenes
{
	static void Planet()
	{
		Cam("Main Camera", true).At(0, 0, -40);
		Planetoid planet = Make<Planetoid>("Planet", typeof(PlanetGUI), typeof(VoxelSculptor));
		planet.Size = 24;
		planet.Materials = new[] { Mat("Planet") };
	}

	static void DCWorldScene()
	{
		GameObject player = Cam("Main Camera", true).At(8, 8, 8);
		player.transform.LookAt(new Vector3(8, 0, 16));
		DCWorld world = Make<DCWorld>("DCWorld", typeof(VoxelSculptor));
		world.playerController = player.transform;
		world.Materials = new[] { Mat("DCWorld") };
		Make("StartMessage", typeof(StartMessage));
	}

	// A camera looking down at 45 degrees over a flat noise terrain (the density's defaults: its
	// Awake fills them) with a world painting, voxels 4 units apart.
	static void Terrain()
	{
		Cam("Main Camera", true).At(20, 30, -40).transform.rotation = Quaternion.Euler(45, 0, 0);
		GameObject go = Make("Terrain", typeof(DrareriaDensity), typeof(DrareriaTerrain), typeof(VoxelSculptor), typeof(TerrainPlayer));
		go.transform.localScale = Vector3.one * 4;
		Texture2D painting = Tex("WorldPainting");
		for (int i = 0; i < 16; i++) painting.SetPixel(i % 4, i / 4, new Color(1, i / 15f, 0.5f));
		go.GetComponent<DrareriaDensity>().WorldPainting = painting;
		DrareriaTerrain terrain = go.GetComponent<DrareriaTerrain>();
		terrain.LODDistance = new[] { 100f, 200f };
		terrain.Materials = new[] { Mat("Terrain") };
		go.GetComponent<VoxelSculptor>().radius = go.GetComponent<TerrainPlayer>().radius = 12;
	}

	static void TerrainGenerator()
	{
		Cam("Main Camera", true).At(16, 24, -16);
		TerrainDensityGenerator gen = Make<TerrainDensityGenerator>("TerrainGenerator", typeof(TerrainPlayer));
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
		// The rope hangs from the stickman's hand to two fixed points.
		Make<DrawRope>("Rope").points = Many(3, i => (i == 0 ? Child(stickman, "RopePoint1") : Make("RopePoint" + (i + 1))).At(i, 1 + i, 0));
		Make<ShowText>("Help").text = new[] { "PLAY starts the demo", "Arrows move, Jump shoots" };
		Make("GUI Visualizer", typeof(StickyStickStuckVisualizer));
		Make("PlayButton", typeof(StickmanPlayButton));
	}

	static void MeshParticlesScene()
	{
		Cam("Main Camera", true).At(0, 0, -5);
		Make("MeshParticlesDemo", typeof(MeshParticlesDemo));
	}
}

// The demo's caller: once the scene has started, makes mesh particles from a cube (red) and a quad
// (green), adds a half-size quad state, and prints each state's points and first colour.
class MeshParticlesDemo : MonoBehaviour
{
	static Mesh Shape(int n)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = Scenes.Many(n, i => new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1));
		mesh.uv = Scenes.Many(n, i => new Vector2(i & 1, (i >> 1) & 1));
		return mesh;
	}

	static Texture2D Paint(string name, Color color)
	{
		Texture2D tex = Scenes.Tex(name);
		for (int i = 0; i < 16; i++) tex.SetPixel(i % 4, i / 4, color);
		return tex;
	}

	void Start()
	{
		Mesh cube = Shape(8), quad = Shape(4);
		PlaygroundParticlesC particles = MeshParticles.CreateMeshParticles(new[] { cube, quad },
			new[] { Paint("Red", Color.red), Paint("Green", Color.green) }, null, "MeshParticles",
			Vector3.zero, Quaternion.identity, 1f, new[] { Vector3.zero, Vector3.up * 2 }, Scenes.Mat("MeshParticles"));
		MeshParticles.Add(particles, quad, 0.5f, Vector3.right, "Half quad", null);
		Debug.Log("particles: " + particles.particleCache.particles.Length);
		foreach (ParticleStateC state in particles.states)
			Debug.Log("state " + state.stateName + ": " + Host.Fmt(state.position) + " colour " + state.color[0].r + "," + state.color[0].g + "," + state.color[0].b);
	}
}

// The voxel demos' player stand-in: each frame it waits for the voxel worker to finish what is
// queued (as a fast machine would have it done by the next frame); Mouse0 digs and Mouse1 grows
// where the mouse ray hits (a `Sculpt` message, sphere brush), and it counts the meshes of its
// object's children.
class VoxelSculptor : MonoBehaviour
{
	public float radius = 6, power = 2;
	public int cells, meshed, vertices;

	void Update()
	{
		var done = new System.Threading.ManualResetEventSlim();
		Loom.RunAsync(done.Set);
		done.Wait(10000);
		for (int button = 0; button < 2; button++)
		{
			RaycastHit hit;
			if (!Input.GetMouseButtonDown(button) || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) continue;
			Debug.Log((button == 0 ? "dig" : "grow") + " at " + Host.Fmt(hit.point));
			hit.collider.gameObject.SendMessage("Sculpt", new SculptParameters { point = hit.point, radius = radius,
				power = button == 0 ? power : -power, shape = SculptBrushShapes.Sphere, smoothness = 1, timeStamp = Time.time },
				SendMessageOptions.DontRequireReceiver);
		}
		cells = meshed = vertices = 0;
		foreach (Transform child in transform)
		{
			MeshFilter mf = child.GetComponent<MeshFilter>();
			int n = mf && mf.sharedMesh ? mf.sharedMesh.vertexCount : 0;
			cells++;
			meshed += n > 0 ? 1 : 0;
			vertices += n;
		}
	}
}

// The terrain demos' player, beside VoxelSculptor (in Terrain the pref UsePerlin 1 turns the
// density's Perlin option on): Horizontal and Vertical move the camera; the buttons Paint (red) and
// Smooth brush where the mouse ray hits, Save saves every block, Meshes prints each child's mesh (vertices, their sum, the sums of their colours' rgb and alpha).
class TerrainPlayer : MonoBehaviour
{
	public float radius = 4;

	// The Perlin option, from the pref UsePerlin (1), once the density has filled its defaults.
	void Awake()
	{
		DrareriaDensity density = GetComponent<DrareriaDensity>();
		if (density && PlayerPrefs.GetInt("UsePerlin") == 1) density.UsePerlin = true;
	}

	void Update()
	{
		Camera.main.transform.position += new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * 30f * Time.deltaTime;
		RaycastHit hit;
		foreach (string button in new[] { "Paint", "Smooth" })
			if (Input.GetButtonDown(button) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
				hit.collider.gameObject.SendMessage("Sculpt", new SculptParameters { point = hit.point, radius = radius, power = 1, shape = SculptBrushShapes.Sphere,
					smoothness = 1, texturePaint = Color.red, mode = button == "Paint" ? SculptMode.Paint : SculptMode.Smooth, timeStamp = Time.time },
					SendMessageOptions.DontRequireReceiver);
		if (Input.GetButtonDown("Save")) BroadcastMessage("Save", null, SendMessageOptions.DontRequireReceiver);
		if (Input.GetButtonDown("Meshes"))
			foreach (Transform child in transform)
			{
				Mesh mesh = child.GetComponent<MeshFilter>() ? child.GetComponent<MeshFilter>().sharedMesh : null;
				if (mesh == null) continue;
				Vector3 sum = Vector3.zero;
				float colours = 0, alpha = 0;
				foreach (Vector3 v in mesh.vertices) sum += v;
				foreach (Color c in mesh.colors) { colours += c.r + c.g + c.b; alpha += c.a; }
				Debug.Log("mesh " + child.name + ": " + mesh.vertexCount + " vertices, sum " + Host.Fmt(sum) + ", colours " + Host.Fmt(colours) + ", alpha " + Host.Fmt(alpha));
			}
	}
}
