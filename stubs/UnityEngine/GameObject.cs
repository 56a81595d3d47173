// Stand-in of the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only Cube and Plane are defined in this stub; Unity also has Sphere, Capsule, Cylinder and
	/// Quad.
	/// </summary>
	public enum PrimitiveType { Cube = 3, Plane = 4 }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool self = true, inScene = true, keep;

		/// <summary>
		/// Any string is taken as a tag here; Unity throws when a tag that isn't defined in the
		/// project is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			if (inScene) Engine.Objects.Add(this);
			AddComponent<Transform>();
		}

		// A primitive's mesh is a blank one named after it.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var g = new GameObject(type.ToString());
			var mesh = new Mesh { name = type.ToString() };
			g.AddComponent<MeshFilter>().sharedMesh = mesh;
			g.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Cube) g.AddComponent<BoxCollider>();
			else g.AddComponent<MeshCollider>().sharedMesh = mesh;
			return g;
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (inScene && was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		const System.Reflection.BindingFlags Ctor = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		static object Bare(Type type)
		{
			object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Type b = type.BaseType;
			while (b.GetConstructor(Ctor, null, Type.EmptyTypes, null) == null) b = b.BaseType;
			b.GetConstructor(Ctor, null, Type.EmptyTypes, null).Invoke(o, null);
			return o;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			// As Unity: a script with no parameterless constructor is made without running its own
			// constructor (nor its field initializers); its base classes' constructors still run.
			var c = (Component)(type.GetConstructor(Ctor, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : Bare(type));
			c.go = this;
			if (c is Transform t)
			{
				if (tr != null)
				{
					t.Take(tr);
					components.Remove(tr);
					tr.destroyed = true;
				}
				tr = t;
				components.Insert(0, c);
			}
			else components.Add(c);
			if (inScene && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(tr, list);
			return list.ToArray();
		}
		// Active objects only, as Unity's default.
		static void Collect<T>(Transform t, List<T> list)
		{
			if (!t.gameObject.activeSelf) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform c in t.children.ToArray()) Collect(c, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T c) return c;
			return default;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			// As Unity: an inactive object gets no messages.
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (!c.destroyed) got |= Engine.Call(c, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// The options argument is ignored here and every object gets the message without requiring
		/// a receiver, so no error is logged; Unity with RequireReceiver logs one when nothing
		/// receives it.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (GameObject g in GetComponentsInChildren<Transform>().Select(t => t.gameObject))
				g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/', 2);
				foreach (GameObject g in Engine.Objects)
					if (g.tr.parent == null && g.name == parts[0] && g.activeInHierarchy)
					{
						Transform t = g.tr.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}
}
