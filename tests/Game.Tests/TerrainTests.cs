// The terrain part of the voxel library: the demo scenes Terrain (J23) and TerrainGenerator (J24)
// through examples/Play, and the seeded value noise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Drareria;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	// What each Meshes print (ended by a `static`) said, block name -> its line: "N vertices, sum (..), colours C, alpha A".
	static List<Dictionary<string, string>> Prints(string o) =>
		o.Split("UnityEngine.Time.time").SkipLast(1).Select(p => Regex.Matches(p, @"mesh (.+?): (.+)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value)).ToList();

	static int Vertices(string line) => int.Parse(line.Substring(0, line.IndexOf(' ')));

	const string Print = "tap Meshes\nstatic UnityEngine.Time.time\n";
	const string Hit = "(0.0, 0.0, -40.0)";

	// J23: the terrain's blocks mesh the noise; a dig, a paint and a smooth each change the hit block's
	// mesh; saved to .vox files and loaded back by the scene again, the blocks mesh as before the save.
	[Fact]
	public void TerrainSculptPaintSmoothSaveLoad()
	{
		string o = Play.Run("Terrain", "frames 200\n" + Print + "mouse 640 360\ntap Mouse0\nframes 60\n" + Print +
			"tap Paint\nframes 20\n" + Print + "tap Smooth\nframes 20\n" + Print + "tap Save\nframes 5\nscene Terrain\nframes 200\n" + Print);
		var p = Prints(o);
		Assert.DoesNotContain("Exception", o);
		Assert.Contains("dig at (", o);
		Assert.True(p[0].Count >= 9, o);
		Assert.True(p[0].Values.Sum(Vertices) > 1000, o);
		string[] hit = p.Select(d => d[Hit]).ToArray();
		Assert.NotEqual(Vertices(hit[0]), Vertices(hit[1]));
		Assert.Equal(hit[1].Split(", colours")[0], hit[2].Split(", colours")[0]);
		Assert.NotEqual(hit[1], hit[2]);
		Assert.NotEqual(hit[2].Split(", colours")[0], hit[3].Split(", colours")[0]);
		foreach (var block in p[4]) Assert.Equal(p[3][block.Key], block.Value);
	}

	// J23: a block the camera has moved far from shows its coarser LOD mesh.
	[Fact]
	public void TerrainLod()
	{
		var p = Prints(Play.Run("Terrain", "frames 200\n" + Print + "axis Vertical -1\nframes 240\naxis Vertical 0\nframes 300\n" + Print));
		string block = "(0.0, -40.0, 0.0)";
		Assert.True(Vertices(p[1][block]) > 0 && Vertices(p[1][block]) < Vertices(p[0][block]) / 4, p[0][block] + " / " + p[1][block]);
	}

	// J23 with the Perlin option: the blocks mesh Perlin noise, not the value noise.
	[Fact]
	public void TerrainPerlin()
	{
		var perlin = Prints(Play.Run("Terrain", "frames 200\n" + Print, prefs: "UsePerlin\t1\n"))[0];
		var noise = Prints(Play.Run("Terrain", "frames 200\n" + Print))[0];
		Assert.True(perlin.Values.Sum(Vertices) > 1000);
		Assert.Contains(perlin.Keys, k => noise.ContainsKey(k) && noise[k] != perlin[k]);
	}

	// The Terrain demo in this process, its blocks meshed, saving into a fresh folder (returned).
	static string TerrainHere()
	{
		string dir = Directory.CreateTempSubdirectory("terrain").FullName;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Engine.Reset();
		Host.Load("Terrain");
		Play.Frames(200);
		return dir;
	}

	// J23 with the cube brush: a paint recolours the hit block's mesh, as the sphere brush's does.
	[Fact]
	public void TerrainCubeBrushPaints()
	{
		TerrainHere();
		Input.mousePosition = new Vector3(640, 360, 0);
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit));
		Color[] before = hit.collider.GetComponent<MeshFilter>().sharedMesh.colors;
		hit.collider.gameObject.SendMessage("Sculpt", new SculptParameters { point = hit.point, radius = 12, power = 1, shape = SculptBrushShapes.Cube,
			smoothness = 1, texturePaint = Color.red, mode = SculptMode.Paint, timeStamp = 1 });
		Play.Frames(20);
		Assert.NotEqual(before, hit.collider.GetComponent<MeshFilter>().sharedMesh.colors);
	}

	// J23: blocks the camera leaves far behind are saved and unloaded; the one whose file can't be written
	// (a folder has its name) is kept, with its data.
	[Fact]
	public void TerrainBlockKeptWhenItsSaveFails()
	{
		string dir = TerrainHere();
		VoxelBlock[] blocks = GameObject.Find("Terrain").GetComponentsInChildren<VoxelBlock>();
		Directory.CreateDirectory(Path.Combine(dir, (string)typeof(VoxelBlock).GetField("fileName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(blocks[0])));
		Camera.main.transform.position += Vector3.forward * -1000;
		Play.Frames(700);
		Assert.Contains(blocks, b => b == null);
		Assert.True(blocks[0] != null);
	}

	// A painting is read as a texture stores it, row by row: pixel (x, y) at y*width + x.
	[Fact]
	public void PaintingIsReadRowByRow()
	{
		Texture2D tex = new Texture2D(3, 2);
		tex.SetPixel(2, 0, Color.red);
		tex.SetPixel(0, 1, Color.green);
		Assert.Equal(Color.red, DrareriaDensity.GetElementBilinear(tex.GetPixels(), new Vector2(3, 2), 2, 0));
		Assert.Equal(Color.green, DrareriaDensity.GetElementBilinear(tex.GetPixels(), new Vector2(3, 2), 0, 1));
	}

	// A density whose Perlin flag comes saved with its scene (the setter never ran) makes Perlin terrain.
	[Fact]
	public void SavedPerlinFlagMakesTerrain()
	{
		Engine.Reset();
		DrareriaDensity d = new GameObject("Density").AddComponent<DrareriaDensity>();
		typeof(DrareriaDensity).GetField("usePerlin", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, true);
		d.PreGenerate();
		Assert.True(d.GenerateDensity(new Vector3(0, -60, 0), new Vector3(1, 10, 1)));
	}

	// J24: the generator marches every block of its noise field, with ambient occlusion in the alpha.
	[Fact]
	public void TerrainGenerator()
	{
		string o = Play.Run("TerrainGenerator", "frames 30\n" + Print);
		Assert.Contains("Time to march cubes: ", o);
		var lines = Regex.Matches(o, @"mesh Plane: (\d+) vertices.*alpha ([\d.]+)").Select(m => (v: int.Parse(m.Groups[1].Value), a: float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture))).ToArray();
		Assert.Equal(8, lines.Length);
		Assert.True(lines.Count(l => l.v > 0) >= 6);
		Assert.All(lines.Where(l => l.v > 0), l => Assert.True(l.a > 0 && l.a < l.v));
	}

	// The value noise: a seed gives the same lattices again after clear; between lattice points the
	// sample blends them, and past the lattice's end it wraps around.
	[Fact]
	public void Noise3DSeededTrilinearAndWrapping()
	{
		Noise3D.NoiseSize = Triplet.one * 4;
		Noise3D.RandomSeed = 5;
		Noise3D.clear();
		Noise3D n = Noise3D.NewNoise3D(), n2 = Noise3D.NewNoise3D();
		Noise3D.clear();
		Noise3D again = Noise3D.NewNoise3D();
		Assert.Equal(n.SampleNoise(1, 2, 3), again.SampleNoise(1, 2, 3));
		Assert.NotEqual(n.SampleNoise(1, 2, 3), n2.SampleNoise(1, 2, 3));
		Assert.Equal(n.SampleNoise(1, 2, 3), n.TrilinearSample(new Vector3(1, 2, 3)));
		Assert.Equal((n.SampleNoise(1, 2, 3) + n.SampleNoise(2, 2, 3)) / 2, n.TrilinearSample(new Vector3(1.5f, 2, 3)), 5);
		Assert.Equal((n.SampleNoise(3, 0, 0) + n.SampleNoise(0, 0, 0)) / 2, n.TrilinearSample(new Vector3(3.5f, 4, -4)), 5);
		Assert.Equal(n.SampleNoise(-1, 5, 0), n.SampleNoise(3, 1, 0));
		Noise3D.NoiseSize = Triplet.one * 32;
		Noise3D.RandomSeed = 0;
	}
}
