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
				Vector3 e = l.extents, lo = transform.TransformPoint(l.center - e), hi = lo;
				for (int i = 1; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(l.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					for (int k = 0; k < 3; k++) { lo[k] = Mathf.Min(lo[k], p[k]); hi[k] = Mathf.Max(hi[k], p[k]); }
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds Local => new Bounds(center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds Local => new Bounds(center, Vector3.one * radius * 2f);
	}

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
				box = default;
				Vector3[] v = value == null ? null : value.vertices;
				if (v == null || v.Length == 0) return;
				Vector3 lo = v[0], hi = v[0];
				foreach (Vector3 p in v)
					for (int k = 0; k < 3; k++) { lo[k] = Mathf.Min(lo[k], p[k]); hi[k] = Mathf.Max(hi[k], p[k]); }
				box = new Bounds((lo + hi) * 0.5f, hi - lo);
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
