using UnityEngine;

/// <summary>
/// Plays the death sound once on spawn. It needs an AudioSource on this object.
/// </summary>
public class BatExplode : MonoBehaviour
{
	public AudioClip batDeathSfx;
	
	// Use this for initialization
	void Start ()
	{
		// initialize variables
		GameObject gameHudObject = GameObject.Find("GameHud");

		if (gameHudObject)
		{
			GameHud gameHud = gameHudObject.GetComponent<GameHud>();
		}

		// play sfx
		if (batDeathSfx) 
		{
			playSfx(batDeathSfx);
		}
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
