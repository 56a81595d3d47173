using UnityEngine;

/// <summary>
/// One straight stretch of a light ray. Emit casts it: the sender gets OnRaySent, what it hits
/// gets OnRay, and a ReflectionsPanel sends it on mirrored with the range left.
/// </summary>
public class RayInfo
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 direction;
	public float intensity;
	public float initialRange;
	public float finalRange;
	public float maxRange;

	public static void Emit(Vector3 from, Vector3 direction, float range, float maxRange, float intensity, Transform sender)
	{
		RayInfo ray = new RayInfo();
		ray.from = from;
		ray.direction = direction.normalized;
		ray.initialRange = range;
		ray.maxRange = maxRange;
		ray.intensity = intensity;
		RaycastHit hit;
		// Starts a hair along the ray, so a stretch sent on from a surface doesn't hit it again.
		bool hitSomething = Physics.Raycast(from + ray.direction * 0.001f, ray.direction, out hit, range);
		float length = hitSomething ? hit.distance + 0.001f : range;
		ray.to = from + ray.direction * length;
		ray.finalRange = range - length;
		sender.SendMessage("OnRaySent", ray, SendMessageOptions.DontRequireReceiver);
		if (hitSomething)
		{
			hit.collider.SendMessage("OnRay", ray, SendMessageOptions.DontRequireReceiver);
			if (hit.collider.tag.IndexOf("ReflectionsPanel") == 0 && ray.finalRange > 0f)
			{
				Emit(ray.to, Vector3.Reflect(ray.direction, hit.normal), ray.finalRange, maxRange, intensity, hit.transform);
			}
		}
	}
}
