/*
 * Plays looping background music through one persistent AudioSource reached by the static
 * Instance, which reuses a scene object named "MusicEffect" or spawns it from Resources and keeps
 * it across scene loads. Play restarts a track only when muted, when the source is silent, or when
 * asked for a different Music value; menu values load one clip, and game music picks one of three
 * clips by GameGUI.globalChapter. Each coroutine sets the source up as a non-spatial loop at a
 * quarter volume and starts it unless muted.
 */
using UnityEngine;
using System.Collections;

// The callers' names are the two tracks' other names: Game is gamemusic, the menu names are menumusic.
public enum Music
{
	/// <summary>
	/// Aliases share underlying values, so Play's comparison with _lastMusic treats Courses and
	/// MAIN_THEME as the same track and leaves it playing.
	/// </summary>
	menumusic, gamemusic, Game = gamemusic, Courses = menumusic, ChooseLevel = menumusic, MAIN_THEME = menumusic,
	MENU_CHOOSE_LEVEL = menumusic, To_The_Attack = menumusic
}

public class MusicEffect : MonoBehaviour{

	public AudioSource _audio;
	public static bool isMute = false;

	public Music _lastMusic;
	private static float timeOfSound = 0;

	private static MusicEffect instance;
	public static MusicEffect Instance
	{
		get
		{
			// Looked up by name on every access; the static field is filled only when this getter
			// creates the object.
			GameObject result = GameObject.Find("MusicEffect");
			if (result == null)
			{
				// A stored MusicOn of 1 means muted.
				isMute = PlayerPrefs.GetInt("MusicOn",0) == 1;
				result = (GameObject)Instantiate(Resources.Load("MusicEffect"));
				result.name = "MusicEffect";
				result.transform.localPosition = new Vector3(0,0,0);
				instance = result.GetComponent<MusicEffect>();
				instance._audio = result.GetComponent<AudioSource>();
				DontDestroyOnLoad(instance.gameObject);
				
			}
			return instance;
		}
	}

	void Awake()
	{
		isMute = PlayerPrefs.GetInt("MusicOn",0) == 1;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public static float Play(Music musicName)
	{
		if (Instance != null)
		{
			// When muted this branch always runs but the source is not stopped, and the coroutine
			// then loads a clip only if the source is already silent.
			if (isMute || Instance._audio.isPlaying == false || Instance._lastMusic != musicName)
			{
				Instance._lastMusic = musicName;
				
				if (!isMute)
				{	Instance._audio.Stop();
				}
				
				switch (musicName)
				{
				case Music.menumusic:
					
					Instance.StartCoroutine(Instance.MenuMusic());
					break;

				case Music.gamemusic:
					// Chapters 3 to 5 reuse the tracks of chapters 0 to 2; any other chapter
					// starts nothing.
					switch (GameGUI.globalChapter) {
					
					case 0:
						Instance.StartCoroutine(Instance.GameMusic1());
						break;
					case 1:
						Instance.StartCoroutine(Instance.GameMusic2());
						break;
					case 2:
						Instance.StartCoroutine(Instance.GameMusic3());
						break;

					//TEST LEVELS:
					case 3:
						Instance.StartCoroutine(Instance.GameMusic1());
						break;
					case 4:
						Instance.StartCoroutine(Instance.GameMusic2());
						break;
					case 5:
						Instance.StartCoroutine(Instance.GameMusic3());
						break;
					}
					break;

			 default:
					break;
				}
			}
		}
		return timeOfSound;
	}


	public static void Stop()
	{
		if (Instance._audio != null)
		{
			Instance._audio.Stop();
		}
	}

	#region coroutiness
	IEnumerator MenuMusic()
	{
		// Play has just stopped the source when unmuted, so this check passes there;
		// ignoreListenerVolume makes the track ignore the listener's global volume.
		if (Instance._audio.isPlaying == false)
			{
			_audio.clip = (AudioClip)(Resources.Load("Audio/menumusic"));
			_audio.loop = true;
			_audio.volume = 0.25f;
			_audio.bypassEffects = false;
			_audio.ignoreListenerVolume = true;
			_audio.dopplerLevel = 0;
			_audio.rolloffMode = AudioRolloffMode.Linear;
			_audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
			_audio.spatialBlend = 0;
			if (!isMute)
			{
				_audio.Play();
			}
			yield return new WaitForSeconds(timeOfSound);
			} 
	}

	IEnumerator GameMusic1()
	{
		if (Instance._audio.isPlaying == false)
		{
			_audio.clip = (AudioClip)(Resources.Load("Audio/gamemusic1"));
			_audio.loop = true;
			_audio.volume = 0.25f;
			_audio.bypassEffects = false;
			_audio.ignoreListenerVolume = true;
			_audio.dopplerLevel = 0;
			_audio.rolloffMode = AudioRolloffMode.Linear;
			_audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
			_audio.spatialBlend = 0;
			if (!isMute)
			{
				_audio.Play();
			}
			yield return new WaitForSeconds(timeOfSound);
		} 
	}

	IEnumerator GameMusic2()
	{
		if (Instance._audio.isPlaying == false)
		{
			_audio.clip = (AudioClip)(Resources.Load("Audio/gamemusic2"));
			_audio.loop = true;
			_audio.volume = 0.25f;
			_audio.bypassEffects = false;
			_audio.ignoreListenerVolume = true;
			_audio.dopplerLevel = 0;
			_audio.rolloffMode = AudioRolloffMode.Linear;
			_audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
			_audio.spatialBlend = 0;
			if (!isMute)
			{
				_audio.Play();
			}
			yield return new WaitForSeconds(timeOfSound);
		} 
	}

	IEnumerator GameMusic3()
	{
		if (Instance._audio.isPlaying == false)
		{
			_audio.clip = (AudioClip)(Resources.Load("Audio/gamemusic3"));
			_audio.loop = true;
			_audio.volume = 0.25f;
			_audio.bypassEffects = false;
			_audio.ignoreListenerVolume = true;
			_audio.dopplerLevel = 0;
			_audio.rolloffMode = AudioRolloffMode.Linear;
			_audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
			_audio.spatialBlend = 0;
			if (!isMute)
			{
				_audio.Play();
			}
			yield return new WaitForSeconds(timeOfSound);
		} 
	}

	#endregion

}
