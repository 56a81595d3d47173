// Stand-in of the Unity engine: Rigidbody (velocity, forces and gravity integrated each fixed step, no collision solving), FixedJoint.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		Vector3 accel, dv; // mass is 1

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) accel += force;
			else dv += force;
		}

		// Called by the frame loop for each fixed step.
		public static void StepAll(float dt)
		{
			foreach (Rigidbody rb in FindObjectsOfType<Rigidbody>())
			{
				if (rb.isKinematic) { rb.accel = rb.dv = Vector3.zero; continue; }
				rb.velocity += rb.dv + (rb.accel + (rb.useGravity ? Physics.gravity : Vector3.zero)) * dt;
				rb.accel = rb.dv = Vector3.zero;
				rb.transform.position += rb.velocity * dt;
			}
		}

		// Would this body's colliders, moved along direction, meet another collider within maxDistance?
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			direction = direction.normalized;
			float best = maxDistance;
			bool any = false;
			Collider[] own = GetComponentsInChildren<Collider>();
			foreach (Collider c in Physics.Colliders())
			{
				if (System.Array.IndexOf(own, c) >= 0) continue;
				Bounds b = c.bounds;
				foreach (Collider m in own)
				{
					if (!m.enabled || Physics.GetIgnoreCollision(m, c)) continue;
					Bounds mb = m.bounds;
					// Colliders meet as axis-aligned bounds here, with a ray from this collider's
					// centre hitting the other's box grown by this one's extents, whereas Unity
					// sweeps the real shapes.
					if (Physics.Enter(new Bounds(b.center, (b.extents + mb.extents) * 2f), mb.center, direction, out float t, out Vector3 n) && t <= best)
					{
						best = t; any = true;
						hitInfo = new RaycastHit { point = mb.center + direction * t - Vector3.Scale(n, mb.extents), normal = n, distance = t, collider = c };
					}
				}
			}
			return any;
		}
	}

	public class FixedJoint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}
}
