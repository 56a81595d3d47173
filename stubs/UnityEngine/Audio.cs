// Stand-in of the Unity engine: audio sources and clips (what plays is state only; nothing is heard).
namespace UnityEngine
{
	// Resources.Load makes one for each blank placeholder file: new AudioClip { name = ... }, 0 s long.
	public class AudioClip : Object { public float length; }

	public enum AudioRolloffMode { Logarithmic, Linear }
	public enum AudioVelocityUpdateMode { Auto, Fixed }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, dopplerLevel = 1f, spatialBlend;
		public bool loop, bypassEffects, ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		public AudioVelocityUpdateMode velocityUpdateMode;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = clip != null;
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() => isPlaying = false;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
