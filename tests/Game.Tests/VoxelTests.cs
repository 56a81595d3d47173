// The voxel library: the demo scenes Planet (J21) and DCWorld (J22) through examples/Play, and the
// mesher's rules (no crossing, closed surface, gutter).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Drareria;
using UnityEngine;
using Xunit;

public class VoxelTests
{
	// VoxelSculptor's counts from each `show`, in order.
	static int[] Counts(string o, string field) =>
		Regex.Matches(o, "VoxelSculptor." + field + " = (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

	const string Dig = "down Mouse0\nframes 1\nup Mouse0\nframes 6\n", Grow = "down Mouse1\nframes 1\nup Mouse1\nframes 6\n";

	// J21: the planet's cells mesh a sphere; a dig and a grow change the mesh; a typed size rebuilds it,
	// every cell meshed on the next frames.
	[Fact]
	public void Planet()
	{
		string o = Play.Run("Planet", "frames 300\nshow Planet\nmouse 707 427\n" + Dig + "show Planet\n" + Grow + "show Planet\n" +
			"type 16\ngui Rebuild the planet!\nframes 5\nshow Planet\n");
		int[] v = Counts(o, "vertices"), cells = Counts(o, "cells");
		Assert.Contains("dig at (", o);
		Assert.Contains("grow at (", o);
		Assert.Equal(new[] { 64, 64, 64, 8 }, cells);
		Assert.Equal(8, Counts(o, "meshed")[3]);
		Assert.True(v[0] > 0 && v[1] != v[0] && v[2] != v[1] && v[3] > 0 && v[3] < v[0], string.Join(",", v));
		Assert.Contains("Planetoid.Size = 16\n", o);
	}

	// J22: DCWorld builds dual-contoured blocks around the player, the player's own first; a dig changes their
	// meshes, and only that does; the start message shows for the first 5 s.
	[Fact]
	public void DCWorld()
	{
		string o = Play.Run("DCWorld", "frames 1\nshow Plane\nframes 299\ndraw\nshow DCWorld\nmouse 640 360\n" + Dig + "draw\nshow DCWorld\n");
		string still = Play.Run("DCWorld", "frames 300\nmouse 640 360\nframes 7\nshow DCWorld\n");
		int[] v = Counts(o, "vertices"), meshed = Counts(o, "meshed");
		Assert.Contains("dig at (", o);
		Assert.Contains("Plane: active True, position (0, 0, 0)", o);
		Assert.Single(Regex.Matches(o, "label: You are falling"));
		Assert.True(meshed[0] > 0 && meshed[1] == meshed[0], string.Join(",", meshed));
		Assert.True(v[0] > 0 && v[1] != v[0], string.Join(",", v));
		Assert.Equal(v[0], Counts(still, "vertices")[0]);
	}

	// Each collider holds its object's mesh as it is now (the stand-in's collider takes the mesh's box when given it).
	static void AssertCollidersFit(IEnumerable<MeshCollider> colliders)
	{
		foreach (MeshCollider c in colliders)
		{
			Vector3[] v = c.GetComponent<MeshFilter>().sharedMesh.vertices.Select(c.transform.TransformPoint).ToArray();
			Vector3 lo = v.Length == 0 ? c.transform.position : new Vector3(v.Min(p => p.x), v.Min(p => p.y), v.Min(p => p.z));
			Vector3 hi = v.Length == 0 ? lo : new Vector3(v.Max(p => p.x), v.Max(p => p.y), v.Max(p => p.z));
			Assert.True((c.bounds.min - lo).magnitude < 0.001f && (c.bounds.center + c.bounds.extents - hi).magnitude < 0.001f, c.name);
		}
	}

	// J21: a grow right after a dig, before the colliders may be rebuilt: once it stops, every cell's
	// collider has the cell's last mesh.
	[Fact]
	public void PlanetCollidersTakeTheLastSculpt()
	{
		Engine.Reset();
		Host.Load("Planet");
		foreach (string c in ("frames 300\nmouse 707 427\n" + Dig + Grow + "frames 60").Split('\n')) Host.Command(c);
		AssertCollidersFit(GameObject.Find("Planet").GetComponentsInChildren<MeshCollider>());
	}

	// The game's rock sculpture sculpted twice in a row, the second time before its collider may be
	// rebuilt: once it stops, the collider has the last mesh.
	[Fact]
	public void RockColliderTakesTheLastSculpt()
	{
		Engine.Reset();
		GameGUI.maxRows = 0;
		DynamicRockSculpting rock = new GameObject("Rock", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider)).AddComponent<DynamicRockSculpting>();
		rock.gameGUI = new GameGUI();
		Play.Frames(10);
		foreach (float x in new[] { 30f, -10f })
		{
			rock.Sculpt(new SculptParameters { point = new Vector3(x, 10, 10), radius = 20, power = 40 });
			Play.Frames(2);
		}
		Play.Frames(30);
		AssertCollidersFit(new[] { rock.GetComponent<MeshCollider>() });
	}

	static float[] Sphere(int n, Vector3 c, float r)
	{
		float[] map = new float[n * n * n];
		for (int i = 0; i < map.Length; i++)
			map[i] = r - (new Vector3(i / (n * n), i / n % n, i % n) - c).magnitude;
		return map;
	}

	static Mesh March(bool dual, float[] map, int n, int gutter)
	{
		Mesh mesh = new Mesh();
		if (dual) DualContour.March(map, new Triplet(n, n, n), ref mesh, gutter);
		else MarchingCubes.March(map, new Triplet(n, n, n), ref mesh, gutter);
		return mesh;
	}

	// A field that never crosses the threshold gives no triangle and March reports false.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void NoCrossingNoTriangles(bool dual)
	{
		foreach (float d in new[] { 1f, -1f })
		{
			Mesh mesh = new Mesh();
			float[] map = Enumerable.Repeat(d, 1000).ToArray();
			bool made = dual ? DualContour.March(map, new Triplet(10, 10, 10), ref mesh, 3) : MarchingCubes.March(map, new Triplet(10, 10, 10), ref mesh, 2);
			Assert.False(made);
			Assert.Empty(mesh.triangles);
		}
	}

	// A sphere inside the meshed part gives a closed surface: every edge in exactly two triangles, wound
	// outward (positive enclosed volume close to the sphere's), vertices on the radius.
	[Theory]
	[InlineData(false, 0)]
	[InlineData(false, 2)]
	[InlineData(true, 3)]
	public void SphereIsClosed(bool dual, int gutter)
	{
		Vector3 c = new Vector3(9.3f, 9.6f, 9.4f);
		Mesh mesh = March(dual, Sphere(20, c, 5), 20, gutter);
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		Assert.True(t.Length > 300);
		var edges = new Dictionary<(int, int), int>();
		double volume = 0;
		for (int i = 0; i < t.Length; i += 3)
		{
			for (int k = 0; k < 3; k++)
			{
				int a = t[i + k], b = t[i + (k + 1) % 3];
				var key = (Math.Min(a, b), Math.Max(a, b));
				edges[key] = edges.GetValueOrDefault(key) + 1;
			}
			volume += Vector3.Dot(v[t[i]] - c, Vector3.Cross(v[t[i + 1]] - c, v[t[i + 2]] - c)) / 6;
		}
		Assert.All(edges.Values, n => Assert.Equal(2, n));
		Assert.InRange(volume, 0.9 * 4 / 3 * Math.PI * 125, 1.05 * 4 / 3 * Math.PI * 125);
		Assert.All(v, p => Assert.InRange((p - c).magnitude, 4.5f, 5.5f));
	}

	// Cubes in the gutter are left out: a surface only there gives nothing, and a large sphere is cut
	// at the gutter (vertices stay between GutterSize and size - GutterSize).
	[Fact]
	public void GutterCellsLeftOut()
	{
		float[] corner = Sphere(16, new Vector3(0.5f, 0.5f, 0.5f), 1.2f);
		Assert.Empty(March(false, corner, 16, 2).triangles);
		Assert.NotEmpty(March(false, corner, 16, 0).triangles);
		Vector3[] v = March(false, Sphere(16, new Vector3(7.5f, 7.5f, 7.5f), 7), 16, 3).vertices;
		Assert.NotEmpty(v);
		Assert.All(v, p => Assert.True(Mathf.Min(p.x, Mathf.Min(p.y, p.z)) >= 3 && Mathf.Max(p.x, Mathf.Max(p.y, p.z)) <= 13, p.ToString()));
		Assert.Contains(v, p => p.x == 3);
	}
}
