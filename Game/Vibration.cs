/*
 * StartShaking arms a countdown that Update spends, each frame snapping back to restPosition and
 * adding a random x/y offset, so it ends at rest; a restart mid-shake keeps the first rest
 * position.
 */
using UnityEngine;

/// <summary>
/// Shakes this object around where it rests for shakeTime seconds.
/// </summary>
public class Vibration : MonoBehaviour
{
	public float shakeTime = 0.5f;
	public float shakeAmount = 0.05f;

	private float shakeLeft;
	private Vector3 restPosition;

	public void StartShaking()
	{
		if (shakeLeft <= 0f)
		{
			restPosition = transform.localPosition;
		}
		shakeLeft = shakeTime;
	}

	void Update()
	{
		if (shakeLeft <= 0f)
		{
			return;
		}
		shakeLeft -= Time.deltaTime;
		transform.localPosition = restPosition;
		if (shakeLeft > 0f)
		{
			transform.localPosition += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmount;
		}
	}
}
