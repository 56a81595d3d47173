/*
 * Plays the explosion clip through this object's AudioSource 0.1 seconds after Start. With no clip
 * assigned, nothing is scheduled.
 */
using UnityEngine;

public class BoulderExplode : MonoBehaviour
{
	public AudioClip boulderExplodeSfx;

	// Use this for initialization
	void Start ()
	{
		if (boulderExplodeSfx)
		{
			Invoke("PlaySound", 0.1f);
		}
	}

	private void PlaySound()
	{
		playSfx(boulderExplodeSfx);
	}

	/*
	 *  plays a given sfx
	 */
	private void playSfx(AudioClip sfx)
	{
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}

}
