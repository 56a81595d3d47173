using UnityEngine;

/// <summary>
/// Sends a boulder in the pad to transportTo, then waits a random minimumTime to maximumTime
/// before the next; it waits while a boulder is at the destination.
/// </summary>
public class BoulderTeleporterDetails : MonoBehaviour
{
	public Vector3 transportTo;
	public float minimumTime = 0.4f;
	public float maximumTime = 2.0f;

	private float boulderTransportTimer;

	void Update()
	{
		boulderTransportTimer -= Time.deltaTime;
	}

	void OnTriggerStay(Collider other)
	{
		if (other.tag == "Boulder" && boulderTransportTimer <= 0 && !hasBoulderInSpace())
		{
			boulderTransportTimer = Random.Range(minimumTime, maximumTime);
			other.gameObject.transform.position = transportTo;
		}
	}

	private bool hasBoulderInSpace()
	{
		foreach (Collider c in Physics.OverlapSphere(transportTo, 0.3f))
		{
			if (c.gameObject.tag == "Boulder")
			{
				return true;
			}
		}
		return false;
	}
}
