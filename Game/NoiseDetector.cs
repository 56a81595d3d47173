using UnityEngine;

/// <summary>
/// The detector's circle: every detectionRate seconds it grows from nothing to maxSize at
/// growSpeed, and it is detecting while it grows. Catching the player stops it.
/// </summary>
public class NoiseDetector : MonoBehaviour
{
	public float detectionRate = 2f;
	public float growSpeed = 1f;
	public float maxSize = 3f;

	private float size;

	void Start()
	{
		transform.localScale = Vector3.zero;
		Invoke("Pulse", detectionRate);
	}

	void Pulse()
	{
		size = 0.01f;
	}

	void Update()
	{
		if (size <= 0f)
		{
			return;
		}
		size += growSpeed * Time.deltaTime;
		if (size >= maxSize)
		{
			size = 0f;
			Invoke("Pulse", detectionRate);
		}
		transform.localScale = Vector3.one * size;
	}

	public bool isDetecting()
	{
		return size > 0f;
	}

	public void MikoWasDetected()
	{
		CancelInvoke("Pulse");
		enabled = false;
	}
}
