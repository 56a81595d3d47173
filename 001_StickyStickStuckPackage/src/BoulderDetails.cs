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
	/// Held when a solid collider other than its own touches its underside.
	/// </summary>
	bool IsHeld()
	{
		Bounds bounds = GetComponent<Collider>().bounds;
		foreach (Collider other in Physics.OverlapSphere(new Vector3(bounds.center.x, bounds.min.y, bounds.center.z), 0.05f))
		{
			if (!other.isTrigger && other.gameObject != gameObject)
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
