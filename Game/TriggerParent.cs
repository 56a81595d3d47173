using UnityEngine;

/// <summary>
/// Records the player entering this trigger: collided for the frame it enters, colliding until it
/// leaves, hitObject is what entered.
/// </summary>
public class TriggerParent : MonoBehaviour
{
	public bool colliding;
	public bool collided;
	public GameObject hitObject;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			colliding = true;
			collided = true;
			hitObject = other.gameObject;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject == hitObject)
		{
			colliding = false;
		}
	}

	void LateUpdate()
	{
		collided = false;
	}
}
