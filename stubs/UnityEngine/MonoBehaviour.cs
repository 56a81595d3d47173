// Stand-in of the Unity engine: MonoBehaviour (Invoke and coroutines) and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Timer { mb = this, method = methodName, at = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Timer { mb = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(t => t.mb == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(t => t.mb == this && t.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
		public Coroutine StartCoroutine(string methodName) => Engine.Start(this, Engine.Invoke(this, methodName, null) as IEnumerator);
		public void StopAllCoroutines() => Engine.routines.ForEach(c => { if (c.owner == this) c.done = true; });
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int tick;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}
}
