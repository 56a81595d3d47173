// Stand-in of the Unity engine: the host's side (frame loop, messages, clone, destroy, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { public MonoBehaviour mb; public string method; public float at, rate; }

		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static List<Component> pending = new List<Component>();
		static AsyncOperation next;
		static int defer, tick;
		static bool inFrame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Dropped objects count as destroyed, so a script's `instance == null` makes a new one.
		public static void Reset()
		{
			foreach (GameObject g in Objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			Objects.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear(); loads.Clear(); pending.Clear();
			defer = 0; inFrame = false; next = null;
			Application.loadedLevelName = "";
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Resources.Reset(); Physics.Reset(); Random.seed = 0;
		}

		// One frame of 1/60 s.
		public static void Step()
		{
			inFrame = true;
			tick++;
			// Each frame adds exactly 1/60 s here, unlike Unity, whose frame time is measured from
			// the clock.
			Time.Advance(1f / 60f);
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.inFixed = true;
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Rigidbody.StepAll(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			RunStarts();
			Broadcast("Update");
			foreach (Timer t in invokes.Where(t => t.at <= Time.time).ToArray())
			{
				if (!invokes.Contains(t)) continue;
				if (t.rate < 0) invokes.Remove(t); else t.at += Math.Max(t.rate, 1e-4f);
				if (t.mb.destroyed) invokes.Remove(t); else Invoke(t.mb, t.method, null);
			}
			foreach (AsyncOperation op in loads.ToArray())
			{
				// Loading progress is made up in this stub: it rises by 0.3 each frame and is
				// capped at 0.9. Unity reports how far the real load has got, though it also holds
				// at 0.9 while allowSceneActivation is false.
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation) { loads.Remove(op); next = op; }
			}
			Resume();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			inFrame = false;
			if (next != null) { var n = next; next = null; LoadScene(n.scene, n); }
			Input.EndFrame();
		}

		// Callers take a copy before calling any script.
		static IEnumerable<MonoBehaviour> Live() => Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>();

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Live().ToArray())
				if (b.awoken && !b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live().ToArray())
				if (b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, message);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		// Calls a script's message; a message that returns IEnumerator runs as a coroutine.
		internal static bool Call(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour b) || Method(c.GetType(), name) == null) return false;
			if (Invoke(b, name, arg) is IEnumerator e) Start(b, e);
			return true;
		}

		internal static object Invoke(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return null; }
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static Coroutine Start(MonoBehaviour b, IEnumerator e)
		{
			if (e == null) return null;
			if (!b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!"); return null; }
			var c = new Coroutine { owner = b };
			c.stack.Push(e);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); moved = false; c.stack.Clear(); }
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator n) { c.stack.Push(n); continue; }
				c.wait = y;
				c.tick = tick;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
			routines.Remove(c);
		}

		// Runs once a frame after Update; a coroutine that yielded this frame (or between frames) waits for the next.
		static void Resume()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				// Any yield other than WaitForSeconds, a Coroutine or an AsyncOperation resumes on
				// the next frame, after Update. So yields such as WaitForEndOfFrame or
				// WaitForFixedUpdate do not wait as in Unity, which resumes them at the end of the
				// frame and after FixedUpdate.
				if (c.done || c.owner.destroyed) { c.done = true; routines.Remove(c); }
				else if (c.tick < tick && (c.wait is WaitForSeconds ? Time.time >= c.until : c.wait is Coroutine w ? w.done
					: c.wait is AsyncOperation op ? op.isDone : true)) Advance(c);
			}
		}

		internal static void Wake(Component c)
		{
			if (defer > 0) { pending.Add(c); return; }
			if (c.awoken || c.destroyed || !c.go.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnEnable");
		}

		static void EndDefer()
		{
			if (--defer > 0) return;
			var list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list) Wake(c);
		}

		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.tr.children.ToArray().SelectMany(t => Tree(t.gameObject)));
		// g and its children that are active themselves, down to the first inactive one of each branch.
		static IEnumerable<GameObject> Lit(GameObject g) => new[] { g }.Concat(g.tr.children.ToArray().Where(t => t.gameObject.activeSelf).SelectMany(t => Lit(t.gameObject)));

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (GameObject o in Lit(g).ToArray())
				foreach (Component c in o.components.ToArray())
				{
					if (nowActive) { if (!c.awoken) Wake(c); else if (c is Behaviour b && b.enabled) Call(c, "OnEnable"); }
					else if (c.awoken && c is Behaviour b && b.enabled)
					{
						Call(c, "OnDisable");
						(c as MonoBehaviour)?.StopAllCoroutines();
					}
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (GameObject o in Tree(g).ToArray())
				{
					foreach (Component c in o.components.ToArray()) Kill(c);
					o.destroyed = true;
					Objects.Remove(o);
				}
				g.tr.parentT?.children.Remove(g.tr);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Kill(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken && c is Behaviour b && b.enabled && c.go.activeInHierarchy) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		// Instantiate: copies the object tree; references to objects inside the tree point into the copy.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null)
			{
				Object o = original.Copy();
				map[original] = o;
				CopyFields(original, o, typeof(object), map);
				o.name = original.name + "(Clone)";
				return o;
			}
			defer++;
			GameObject root = Shell(src, null, map);
			foreach (var p in map.ToArray())
				if (p.Key is Component c) CopyFields(c, p.Value, typeof(Component), map);
			root.name = src.name + "(Clone)";
			if (pos != null) { root.tr.position = pos.Value; root.tr.rotation = rot.Value; }
			EndDefer();
			return (Object)map[original];
		}

		static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, self = src.self };
			map[src] = g;
			foreach (Component c in src.components)
				if (!c.destroyed) map[c] = c is Transform && c.GetType() == typeof(Transform) ? g.tr : g.AddComponent(c.GetType());
			if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
			foreach (Transform t in src.tr.children) Shell(t.gameObject, g.tr, map);
			return g;
		}

		/// <summary>
		/// Copies every instance field, including private and non-serialized ones. Unity's
		/// Instantiate carries over only serialized fields and leaves the rest at their defaults.
		/// </summary>
		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != stop && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!(t == typeof(Transform) && (f.Name == "parentT" || f.Name == "children")))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}

		// Scene loads: drop every object not kept, name the scene, raise sceneLoaded (the host builds it there).
		internal static void LoadScene(string name, AsyncOperation op)
		{
			if (inFrame && op == null) { next = new AsyncOperation { scene = name }; return; }
			foreach (GameObject g in Objects.Where(g => g.tr.parentT == null && !g.keep).ToArray()) DestroyNow(g);
			defer++;
			Application.loadedLevelName = name;
			SceneManager.Loaded(name);
			EndDefer();
			if (op != null) { op.progress = 1; op.isDone = true; }
		}
	}
}
