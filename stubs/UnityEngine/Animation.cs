// Stand-in of the Unity engine: Animation and Animator remember what plays and the values set; a clip
// ends after its length on scaled time unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public float speed = 1f, length = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float end;
		public WrapMode wrapMode;

		// No clips are loaded, so a state is made for any name asked.
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public bool isPlaying => playing != null && (wrapMode == WrapMode.Loop || Time.time < end);
		public bool IsPlaying(string name) => playing == name && isPlaying;
		public bool Play() => Play("");
		public bool Play(string animation) { CrossFade(animation); return true; }
		public void CrossFade(string animation) { playing = animation; end = Time.time + this[animation].length; }
		public void Stop() => playing = null;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
	}
}
