// Stand-in of the Unity engine: Mesh (its arrays) and MeshFilter.
namespace UnityEngine
{
	public class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		Vector4[] tans = new Vector4[0];
		int[] tris = new int[0];

		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

		// The arrays go in and out as copies, as in Unity.
		public Vector3[] vertices { get => Copy(verts); set => verts = Copy(value); }
		public Vector3[] normals { get => Copy(norms); set => norms = Copy(value); }
		public Vector2[] uv { get => Copy(uvs); set => uvs = Copy(value); }
		public Color[] colors { get => Copy(cols); set => cols = Copy(value); }
		public Vector4[] tangents { get => Copy(tans); set => tans = Copy(value); }
		public int[] triangles { get => Copy(tris); set => tris = Copy(value); }
		public int vertexCount => verts.Length;

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; tans = new Vector4[0]; tris = new int[0];
		}

		// Nothing reads a mesh's bounds here, so none are kept.
		public void RecalculateBounds() { }

		// The arrays are only ever replaced, never changed in place, so the copy may share them.
		internal Mesh Instance(MeshFilter filter)
		{
			var m = (Mesh)Copy();
			m.name = name + " Instance";
			m.owner = filter;
			return m;
		}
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
