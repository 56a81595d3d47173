// Stand-in of the Unity engine: Collider and its shapes (world bounds only), Collision, ContactPoint.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The shape's box in the object's own space.
		internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.one);

		public Bounds bounds
		{
			get
			{
				Bounds l = Local;
				Vector3 e = l.extents;
				var corners = new Vector3[8];
				for (int i = 0; i < 8; i++)
					corners[i] = transform.TransformPoint(l.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				return Box(corners);
			}
		}

		// The box around the points (one at least).
		internal static Bounds Box(Vector3[] points)
		{
			Vector3 lo = points[0], hi = lo;
			foreach (Vector3 p in points)
				for (int k = 0; k < 3; k++) { lo[k] = Mathf.Min(lo[k], p[k]); hi[k] = Mathf.Max(hi[k], p[k]); }
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds Local => new Bounds(Vector3.zero, size);
	}

	// Its box is the base one: a sphere of radius 0.5.
	public class SphereCollider : Collider { }

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Bounds Local
		{
			get
			{
				Vector3 s = Vector3.one * radius * 2f;
				s[direction] = Mathf.Max(height, radius * 2f);
				return new Bounds(center, s);
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		internal override Bounds Local => new Bounds(center, new Vector3(1f, 2f, 1f));
	}

	public class MeshCollider : Collider
	{
		Mesh mesh;
		Bounds box;

		// The mesh's box is taken when it is assigned, as Unity bakes the collider then.
		public Mesh sharedMesh
		{
			get => mesh;
			set
			{
				mesh = value;
				Vector3[] v = value == null ? null : value.vertices;
				box = v == null || v.Length == 0 ? default : Box(v);
			}
		}
		internal override Bounds Local => box;
	}

	public struct ContactPoint
	{
		public Collider otherCollider { get; internal set; }
	}

	// What OnCollision* receives; the host makes one with the other object.
	public class Collision
	{
		public Collision(GameObject other)
		{
			gameObject = other;
			Collider c = other.GetComponent<Collider>();
			contacts = c == null ? new ContactPoint[0] : new[] { new ContactPoint { otherCollider = c } };
		}
		public GameObject gameObject { get; }
		public ContactPoint[] contacts { get; }
		public Rigidbody rigidbody => gameObject.GetComponentInParent<Rigidbody>();
	}
}
