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
		public bool IsInvoking() => Engine.invokes.Exists(t => t.mb == this);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(t => t.mb == this && t.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) => Engine.Start(this, Engine.Invoke(this, methodName, value, true) as IEnumerator, methodName);
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) => Engine.routines.ForEach(c => { if (c.owner == this && c.root == routine) c.done = true; });
		public void StopCoroutine(string methodName) => Engine.routines.ForEach(c => { if (c.owner == this && c.method == methodName) c.done = true; });
		public void StopAllCoroutines() => Engine.routines.ForEach(c => { if (c.owner == this) c.done = true; });

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int tick;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal bool additive;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		public int priority;
	}
}
