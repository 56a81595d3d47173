using UnityEngine;

/// <summary>
/// Rumbles and shakes the main camera for shakeTime seconds, once its delay has passed.
/// </summary>
public class Earthquake : MonoBehaviour
{
	public float shakeTime = 2f;
	public float shakeAmount = 0.1f;

	private float shakeLeft;

	public void playAfterDelay(float delay)
	{
		Invoke("Play", delay);
	}

	void Play()
	{
		shakeLeft = shakeTime;
		GetComponent<AudioSource>().Play();
	}

	void LateUpdate()
	{
		if (shakeLeft > 0f)
		{
			shakeLeft -= Time.deltaTime;
			Camera.main.transform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmount;
		}
	}
}
