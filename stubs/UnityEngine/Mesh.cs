// Stand-in of the Unity engine: Mesh (arrays, normals and bounds computed) and MeshFilter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uvs2 = new Vector2[0];
		Color[] cols = new Color[0];
		Vector4[] tans = new Vector4[0];
		List<int[]> subs = new List<int[]> { new int[0] };

		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

		// The arrays go in and out as copies, as in Unity.
		public Vector3[] vertices { get => Copy(verts); set => verts = Copy(value); }
		public Vector3[] normals { get => Copy(norms); set => norms = Copy(value); }
		public Vector2[] uv { get => Copy(uvs); set => uvs = Copy(value); }
		public Vector2[] uv2 { get => Copy(uvs2); set => uvs2 = Copy(value); }
		public Color[] colors { get => Copy(cols); set => cols = Copy(value); }
		public Vector4[] tangents { get => Copy(tans); set => tans = Copy(value); }
		public Color32[] colors32 { get => cols.Select(c => (Color32)c).ToArray(); set => cols = (value ?? new Color32[0]).Select(c => (Color)c).ToArray(); }
		public int[] triangles { get => subs.SelectMany(t => t).ToArray(); set { subs = new List<int[]> { Copy(value) }; } }
		public int vertexCount => verts.Length;
		public Bounds bounds { get; set; }

		public int subMeshCount
		{
			get => subs.Count;
			set { while (subs.Count > value) subs.RemoveAt(subs.Count - 1); while (subs.Count < value) subs.Add(new int[0]); }
		}
		public int[] GetTriangles(int submesh) => Copy(subs[submesh]);
		public void SetTriangles(int[] triangles, int submesh) => subs[submesh] = Copy(triangles);

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; uvs2 = new Vector2[0]; cols = new Color[0]; tans = new Vector4[0];
			subs = new List<int[]> { new int[0] };
		}

		// Each vertex gets the sum of its triangles' area-weighted face normals, normalized.
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			foreach (int[] t in subs)
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 f = Vector3.Cross(verts[t[i + 1]] - verts[t[i]], verts[t[i + 2]] - verts[t[i]]);
					n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		internal Mesh Instance(MeshFilter filter)
		{
			var m = (Mesh)Copy();
			m.subs = new List<int[]>(subs);
			m.name = name + " Instance";
			m.owner = filter;
			return m;
		}

		public void MarkDynamic() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		public Mesh sharedMesh { get => shared; set => shared = value; }
		// The first read makes a copy that this filter owns, as Unity does.
		public Mesh mesh
		{
			get
			{
				if (shared == null) shared = new Mesh { owner = this };
				else if (shared.owner != this) shared = shared.Instance(this);
				return shared;
			}
			set { shared = value; if (value != null) value.owner = this; }
		}
	}
}
