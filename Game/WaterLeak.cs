using UnityEngine;

/// <summary>
/// A leak that starts spraying delay seconds into the level.
/// </summary>
public class WaterLeak : MonoBehaviour
{
	public float delay;

	void Start()
	{
		GetComponent<ParticleSystem>().Stop();
		Invoke("Leak", delay);
	}

	void Leak()
	{
		GetComponent<ParticleSystem>().Play();
	}
}
