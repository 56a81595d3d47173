// Stand-in of the Unity engine: Physics queries against the colliders' world bounds, RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		// As Unity: the body's transform when the collider has one.
		public Transform transform { get { Rigidbody rb = collider?.GetComponentInParent<Rigidbody>(); return rb != null ? rb.transform : collider?.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		// Engine.Reset's part: gravity back to its default, ignored pairs forgotten.
		internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); ignored.Clear(); }

		public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		public static bool GetIgnoreCollision(Collider a, Collider b) => ignored.Contains((a, b));

		// Live colliders that queries see: active objects, enabled, their body detecting collisions.
		internal static IEnumerable<Collider> Colliders()
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || c is MeshCollider m && m.sharedMesh == null) continue;
				Rigidbody rb = c.GetComponentInParent<Rigidbody>();
				if (rb != null && !rb.detectCollisions) continue;
				yield return c;
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			direction = direction.normalized;
			float best = maxDistance;
			bool any = false;
			foreach (Collider c in Colliders())
			{
				if (c.gameObject.layer == 2) continue; // Ignore Raycast
				if (Enter(c.bounds, origin, direction, out float t, out Vector3 n) && t <= best)
				{
					best = t; any = true;
					hitInfo = new RaycastHit { point = origin + direction * t, normal = n, distance = t, collider = c };
				}
			}
			return any;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var list = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max, d = Vector3.zero;
				for (int i = 0; i < 3; i++) d[i] = position[i] < lo[i] ? lo[i] - position[i] : position[i] > hi[i] ? position[i] - hi[i] : 0;
				if (d.sqrMagnitude <= radius * radius) list.Add(c);
			}
			return list.ToArray();
		}

		// Where a ray from outside the box first meets it; a ray starting inside doesn't hit (as Unity).
		internal static bool Enter(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			t = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float a = (lo[i] - o[i]) / d[i], e = (hi[i] - o[i]) / d[i];
				if (a > e) (a, e) = (e, a);
				if (a > t0) { t0 = a; normal = Vector3.zero; normal[i] = d[i] > 0 ? -1f : 1f; }
				t1 = Math.Min(t1, e);
			}
			t = t0;
			return t0 <= t1 && t0 >= 0;
		}
	}
}
