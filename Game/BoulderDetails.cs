using UnityEngine;

/// <summary>
/// A boulder is held in place until it is activated, activateDelay after it is placed or at once
/// with FastActivate. After that it falls whenever nothing under it holds it.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class BoulderDetails : MonoBehaviour
{
	public GameObject explodeEffectPrefab;
	public float activateDelay = 1f;

	private Rigidbody body;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
		body.isKinematic = true;
		Invoke("FastActivate", activateDelay);
	}

	public void FastActivate()
	{
		CancelInvoke("FastActivate");
		body.isKinematic = false;
	}

	void FixedUpdate()
	{
		if (body.isKinematic)
		{
			return;
		}
		bool held = IsHeld();
		body.useGravity = !held;
		if (held && body.velocity.y < 0f)
		{
			body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
		}
	}

	/// <summary>
	/// Held when a solid collider other than its own touches its underside. A sculpture's mesh
	/// collider spans the whole level, so for it a surface vertex must lie right under the boulder.
	/// </summary>
	bool IsHeld()
	{
		Bounds bounds = GetComponent<Collider>().bounds;
		Vector3 under = new Vector3(bounds.center.x, bounds.min.y, bounds.center.z);
		foreach (Collider other in Physics.OverlapSphere(under, 0.05f))
		{
			if (!other.isTrigger && other.gameObject != gameObject && (!(other is MeshCollider) || HasSurfaceAt(other, under)))
			{
				return true;
			}
		}
		return false;
	}

	static bool HasSurfaceAt(Collider sculpture, Vector3 under)
	{
		foreach (Vector3 v in ((MeshCollider)sculpture).sharedMesh.vertices)
		{
			Vector3 d = sculpture.transform.TransformPoint(v) - under;
			if (Mathf.Abs(d.x) < 0.25f && Mathf.Abs(d.z) < 0.5f && d.y > -0.3f && d.y < 0.5f)
			{
				return true;
			}
		}
		return false;
	}

	public bool isMoving()
	{
		return body.velocity.magnitude > 0.1f;
	}

	/// <summary>
	/// Leaves the explosion effect (it plays the sound) and removes the boulder.
	/// </summary>
	public void explodeBoulder()
	{
		if (explodeEffectPrefab)
		{
			Instantiate(explodeEffectPrefab, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
