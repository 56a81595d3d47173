/*
 * Catches the first object whose name contains PlasmaBall: snaps it to connectPosition with this
 * rotation, makes it kinematic, untags it and sets GameGUI.dropItem. It then plays the claw's
 * close animation, plays a sound 0.4 seconds later and, at 1.3 seconds, publishes openTrigger
 * through GameGUI.triggerOpen. The closed flag makes this happen once per instance.
 */
using UnityEngine;

public class SingleClawDetails : MonoBehaviour
{
	public GameObject connectPosition;

	public GameObject claw;

	public int openTrigger;

	public AudioClip clawCloseSfx;

	private bool closed;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!closed && other.name.IndexOf("PlasmaBall") != -1)
		{
			other.gameObject.transform.rotation = base.transform.rotation;
			other.gameObject.transform.position = connectPosition.transform.position;
			other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			other.gameObject.tag = "Untagged";
			closed = true;
			GameGUI.dropItem = true;
			claw.GetComponent<Animation>()["Close_001"].speed = 0.4f;
			claw.GetComponent<Animation>().Play("Close_001");
			Invoke("PlaySound", 0.4f);
			Invoke("TriggerOpen", 1.3f);
		}
	}

	private void PlaySound()
	{
		playSfx(clawCloseSfx);
	}

	private void TriggerOpen()
	{
		GameGUI.triggerOpen = openTrigger;
	}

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
