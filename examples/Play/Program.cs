// The start: loads a scene (built by Scenes) and drives the game with commands, one a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game from text: each input line becomes one Command, and once Run has redirected
/// Console, everything written through it, scene-load lines and errors included, goes to Run's
/// writer.
/// </summary>
public static class Host
{
	// The host builds each scene as it loads.
	static Host()
	{
		// The static constructor runs on the first use of Host, which is Main's first Load, so
		// this handler is subscribed before that first scene loads.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			Console.WriteLine("scene: " + scene.name);
			Scenes.Build(scene.name);
		};
	}

	public static void Load(string scene) => Application.LoadLevel(scene);

	public static void Run(TextReader input, TextWriter output)
	{
		Console.SetOut(output);
		// Each line finishes, including all the frames it steps, before the next is read; the loop
		// ends at end of input.
		for (string line; (line = input.ReadLine()) != null;) Command(line);
		output.Flush();
	}

	public static void Command(string line)
	{
		// A '#' starts a comment anywhere on the line: "tap Jump # shoot" becomes "tap Jump", and
		// a line that is only a comment or blank does nothing.
		int hash = line.IndexOf('#');
		line = (hash < 0 ? line : line.Substring(0, hash)).Trim();
		if (line.Length == 0) return;
		int sp = line.IndexOf(' ');
		// cmd is the first word and arg the trimmed rest, kept whole for names with spaces; a
		// splits arg on spaces with empty entries dropped, so "axis Horizontal  0.5" gives a =
		// [Horizontal, 0.5].
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Missing words (an index past a's end), bad numbers and absent objects all throw; the
		// catch prints one error line and the run goes on.
		try
		{
			switch (cmd)
			{
				case "scene": Load(arg); break;
				// frames n steps the engine n times; zero or a negative n steps none.
				case "frames": for (int i = int.Parse(a[0]); i > 0; i--) Engine.Step(); break;
				case "down": Press(arg, true); break;
				case "up": Press(arg, false); break;
				case "tap": Press(arg, true); Engine.Step(); Press(arg, false); break;
				// Invariant culture, so "0.5" parses the same whatever the machine's locale.
				case "axis": Input.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture)); break;
				case "mouse": Input.mousePosition = new Vector3(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture), 0); break;
				case "click": Need(arg).SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); Need(arg).SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver); break;
				case "gui": GUI.Click(arg); break;
				case "type": GUILayout.NextTextField(arg); break;
				case "ui": Need(arg).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); break;
				case "send": Send(a); break;
				case "show": Show(Need(arg)); break;
				case "static": Static(arg); break;
				case "draw": Draw(); break;
				case "prefs": Prefs(); break;
				default: Console.WriteLine("unknown command: " + cmd); break;
			}
		}
		catch (Exception e)
		{
			// When an exception wraps another, as reflection wraps what a property getter throws,
			// the inner message is the one printed.
			Console.WriteLine("error: " + line + ": " + (e.InnerException ?? e).Message);
		}
	}

	// MouseN presses a mouse button, a KeyCode name a key, any other name a virtual button.
	static void Press(string name, bool down)
	{
		// Mouse1 presses button 1. The digit test keeps names such as "1" away from Enum.TryParse,
		// which accepts numeric strings, so they reach SetButton; an empty name throws on name[0].
		if (name.StartsWith("Mouse") && int.TryParse(name.Substring(5), out int button)) Input.SetMouseButton(button, down);
		else if (!char.IsDigit(name[0]) && Enum.TryParse(name, out KeyCode key)) Input.SetKey(key, down);
		else Input.SetButton(name, down);
	}

	// The named object: an active one first, else an inactive one (not a prefab template).
	public static GameObject Find(string name)
	{
		// Objects under Scenes.PrefabRoot are skipped; among equal names, the first in
		// Engine.Objects order wins.
		var all = Engine.Objects.Where(g => g.name == name && g.transform.root.gameObject != Scenes.PrefabRoot);
		return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
	}

	static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("no object " + name);

	// OTHER reaches the message as a Collision, its GameObject or its Collider, whatever the receiver takes.
	static void Send(string[] a)
	{
		GameObject go = Need(a[0]);
		// With only an object and a message name, the message carries no argument.
		if (a.Length < 3) { go.SendMessage(a[1], SendMessageOptions.DontRequireReceiver); return; }
		GameObject other = Need(a[2]);
		// The argument's type comes from the first one-parameter method of that name on any of the
		// object's behaviours; if none is found p is null and OTHER's Collider is sent.
		Type p = go.GetComponents<MonoBehaviour>()
			.SelectMany(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(m => m.Name == a[1] && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
		object arg = p == typeof(Collision) ? new Collision(other) : p == typeof(GameObject) ? other : (object)other.GetComponent<Collider>();
		go.SendMessage(a[1], arg, SendMessageOptions.DontRequireReceiver);
	}

	static void Show(GameObject go)
	{
		Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + Fmt(go.transform.position));
		// Walks each script's type up its bases, stopping at the engine's assembly so
		// MonoBehaviour's own fields are left out; DeclaredOnly prints each field once, at the
		// class that declares it.
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
			for (Type t = m.GetType(); t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					Console.WriteLine("  " + m.GetType().Name + "." + f.Name + " = " + Fmt(f.GetValue(m)));
		// What the engine shows of it: scale, rotation, a light, a line's points, particles playing, the clips playing, the texture, an Image's sprite, a Graphic's colour, the material, the mesh's size, an Animator's bools, a UI element's anchors.
		Console.WriteLine("  scale " + Fmt(go.transform.localScale));
		Console.WriteLine("  rotation " + Fmt(go.transform.eulerAngles));
		// The else-if chain prints at most one line per component and the first match wins: a
		// LineRenderer, also a Renderer, never reaches the material line.
		foreach (Component c in go.GetComponents<Component>())
			if (c is Light li) Console.WriteLine("  Light " + (li.enabled ? "on " : "off ") + li.color);
			else if (c is LineRenderer lr) Console.WriteLine("  LineRenderer " + (lr.enabled ? "on " : "off ") + Fmt(Enumerable.Range(0, lr.positionCount).Select(lr.GetPosition)));
			else if (c is ParticleSystem ps) Console.WriteLine("  ParticleSystem playing " + ps.isPlaying);
			else if (c is AudioSource s) Console.WriteLine("  AudioSource clip " + Fmt(s.clip) + ", playing " + s.isPlaying);
			else if (c is Animation a) Console.WriteLine("  Animation plays " + Fmt(a.isPlaying ? Hidden(a, "playing") : null));
			else if (c is Renderer r && r.sharedMaterial) Console.WriteLine("  Renderer " + (r.enabled ? "" : "off ") + (r.sharedMaterial.mainTexture ? "texture " + Fmt(r.sharedMaterial.mainTexture) : "material " + Fmt(r.sharedMaterial)));
			else if (c is UnityEngine.UI.Graphic g) Console.WriteLine("  " + c.GetType().Name + " enabled " + g.enabled + (g is UnityEngine.UI.Image i ? ", sprite " + Fmt(i.sprite) : "") + ", color " + g.color);
			else if (c is MeshFilter mf && mf.sharedMesh) Console.WriteLine("  MeshFilter " + mf.sharedMesh.vertexCount + " vertices");
			else if (c is Animator an) Console.WriteLine("  Animator " + Fmt(Hidden(an, "bools")));
			else if (c is RectTransform rt) Console.WriteLine("  anchors " + Fmt(rt.anchorMin) + " to " + Fmt(rt.anchorMax));
	}

	// A field the stand-in keeps private (what an Animation plays, an Animator's bools).
	static object Hidden<T>(T o, string field) => typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

	static void Static(string arg)
	{
		int dot = arg.LastIndexOf('.');
		// Split at the last dot, so "A.B.C" is type A.B and member C; an arg with no dot makes
		// Substring throw, reported as an error.
		string typeName = arg.Substring(0, dot), member = arg.Substring(dot + 1);
		// The type name must be full, namespace included; the first loaded assembly that has it
		// wins, and a field is tried before a property.
		Type t = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(typeName)).FirstOrDefault(x => x != null)
			?? throw new ArgumentException("no type " + typeName);
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(member, all);
		object v = f != null ? f.GetValue(null) : (t.GetProperty(member, all) ?? throw new ArgumentException("no member " + arg)).GetValue(null);
		Console.WriteLine(arg + " = " + Fmt(v));
	}

	static void Draw()
	{
		foreach (string s in GUI.Drawn) Console.WriteLine(s);
		foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			foreach (var t in g.GetComponents<UnityEngine.UI.Text>()) Console.WriteLine("text " + g.name + ": " + Fmt(t.text));
			foreach (var t in g.GetComponents<GUIText>()) Console.WriteLine("text " + g.name + ": " + Fmt(t.text));
		}
	}

	// The stand-in keeps the prefs in a private dictionary behind its Prefs property.
	static void Prefs()
	{
		var prefs = (Dictionary<string, string>)typeof(PlayerPrefs).GetProperty("Prefs", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		foreach (var p in prefs.OrderBy(p => p.Key, StringComparer.Ordinal)) Console.WriteLine(p.Key + " = " + p.Value);
	}

	/// <summary>
	/// One-line text for any value: floats keep at most three decimals (0.12345f gives 0.123, 2f
	/// gives 2), a destroyed engine object prints null, and newlines are escaped. The string case
	/// comes before IEnumerable, so a string isn't listed as its characters.
	/// </summary>
	public static string Fmt(object v)
	{
		switch (v)
		{
			case null: return "null";
			case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
			case double d: return d.ToString("0.###", CultureInfo.InvariantCulture);
			case Vector3 p: return "(" + Fmt(p.x) + ", " + Fmt(p.y) + ", " + Fmt(p.z) + ")";
			case Vector2 p: return "(" + Fmt(p.x) + ", " + Fmt(p.y) + ")";
			case UnityEngine.Object o: return o ? o.name : "null";
			case string s: return s.Replace("\n", "\\n");
			case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Fmt)) + "]";
			default: return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}

static class Program
{
	static void Main(string[] args)
	{
		// startGame is loaded when no scene name is given on the command line.
		Host.Load(args.Length > 0 ? args[0] : "startGame");
		Host.Run(Console.In, Console.Out);
		// As Unity on quit: PlayerPrefs are written out.
		PlayerPrefs.Save();
	}
}
