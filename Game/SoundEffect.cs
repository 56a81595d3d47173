/*
 * Plays one-shot sounds through a single persistent AudioSource. Instance finds or creates the
 * shared object from the Resources prefab SoundEffect. Play stops whatever is sounding and starts
 * the coroutine for the requested Sound. That coroutine loads its clip from Resources/Audio,
 * resets the source with setAudioDefaults, applies any per-sound volume and plays unless isMute is
 * set. Play then returns the clip's length in seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The callers' other names are the nearest clip's: the UI names are Click, Claps is winning, whoosh is
// weeeee, the mole's cry is heweeee and the coin score is yippee.
public enum Sound
{
	Click, dirtslide, winning, heweeee, weeeee, yippee, whoops, youlose, oohoo, wherewegoing, digthis,
	Tap = Click, Claps = winning, Back = Click, Menu = Click, MenuBack = Click, whoosh = weeeee, Close = Click,
	Restart = Click, Restart1 = Click, Exit = Click, UI_WARNING = Click, UI_BUTTON_CLICK = Click,
	MOLE_CRY = heweeee, HUNDRED_POINT_COIN_SCORE = yippee
}

public class SoundEffect : MonoBehaviour
{
	/// <summary>
	/// Read from the PlayerPrefs key SoundOn: a stored 1 mutes, and anything else, including the
	/// default 0, leaves sound on.
	/// </summary>
	public static bool isMute = false;

	/// <summary>
	/// Length in seconds of the clip from the last Play; each coroutine waits on it.
	/// </summary>
	private static float timeOfSound;

	public AudioSource _audio;

	private static SoundEffect instance;

	public static SoundEffect Instance
	{
		get
		{
			// Searched by name on every access, so each use of Instance costs a scene lookup. Only
			// when no object named SoundEffect exists is the prefab created, named to match the
			// search and kept across scene loads.
			GameObject soundObject = GameObject.Find("SoundEffect");
			if (soundObject == null)
			{
				isMute = PlayerPrefs.GetInt("SoundOn", 0) == 1;
				soundObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundEffect"));
				soundObject.name = "SoundEffect";
				soundObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				instance = soundObject.GetComponent<SoundEffect>();
				instance._audio = soundObject.GetComponent<AudioSource>();
				UnityEngine.Object.DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	private void Awake()
	{
		// Also runs during the Instantiate call in Instance, so the flag is refreshed from
		// PlayerPrefs whenever a new object wakes.
		isMute = PlayerPrefs.GetInt("SoundOn", 0) == 1;
	}

	private void Update()
	{
	}

	public static float Play(Sound soundName)
	{
		if (Instance != null && Instance._audio != null)
		{
			// Each call interrupts the current sound, so sounds never overlap.
			Instance._audio.Stop();
		}
		// Aliases in Sound share their base member's value, so Sound.Back, for example, lands in
		// case Click.
		switch (soundName)
		{
		case Sound.Click:
			Instance.StartCoroutine(Instance.Click());
			break;
		case Sound.dirtslide:
			Instance.StartCoroutine(Instance.DirtSlide());
			break;
		case Sound.winning:
			Instance.StartCoroutine(Instance.Winning());
			break;
		case Sound.heweeee:
			Instance.StartCoroutine(Instance.Heweeee());
			break;
		case Sound.weeeee:
			Instance.StartCoroutine(Instance.Weeeee());
			break;
		case Sound.yippee:
			Instance.StartCoroutine(Instance.Yippee());
			break;
		case Sound.whoops:
			Instance.StartCoroutine(Instance.Whoops());
			break;
		case Sound.youlose:
			Instance.StartCoroutine(Instance.YouLose());
			break;
		case Sound.oohoo:
			Instance.StartCoroutine(Instance.Oohoo());
			break;
		case Sound.wherewegoing:
			Instance.StartCoroutine(Instance.WhereWeGoing());
			break;
		case Sound.digthis:
			Instance.StartCoroutine(Instance.DigThis());
			break;
		}
		// StartCoroutine runs the coroutine up to its first yield before returning, so _audio.clip
		// already holds the new clip here. The length is returned even when muted.
		timeOfSound = Instance._audio.clip.length;
		return timeOfSound;
	}

	public static void Stop()
	{
		if (Instance != null && Instance._audio != null)
		{
			Instance._audio.Stop();
		}
	}

	public void setAudioDefaults()
	{
		// Resets what earlier calls may have changed. Callers set their own volume after this, as
		// Click and DigThis do, or it would be overwritten.
		_audio.loop = false;
		_audio.volume = 1f;
		_audio.bypassEffects = false;
		// Volume is independent of AudioListener.volume, and spatialBlend 0 makes playback fully
		// 2D.
		_audio.ignoreListenerVolume = true;
		_audio.dopplerLevel = 0f;
		_audio.rolloffMode = AudioRolloffMode.Linear;
		_audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		_audio.spatialBlend = 0f;
	}

	private IEnumerator Click()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/click");
		setAudioDefaults();
		_audio.volume = 0.7f;
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator DirtSlide()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/dirtslide");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator Winning()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/winning");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator Heweeee()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/heweeee");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator Weeeee()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/weeeee");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator Yippee()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/yippee");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator Whoops()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/whoops");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator YouLose()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/youlose");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator Oohoo()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/oohoo");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator WhereWeGoing()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/wherewegoing");
		setAudioDefaults();
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}

	private IEnumerator DigThis()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/youre_gonna_dig_this");
		setAudioDefaults();
		// The clip file name differs from the method name; it plays at 0.2 volume.
		_audio.volume = 0.2f;
		if (!isMute)
		{
			_audio.Play();
		}
		yield return new WaitForSeconds(timeOfSound);
	}
}
