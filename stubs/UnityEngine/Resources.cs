// Stand-in of the Unity engine: Resources (text, blank audio clips and plain-text prefabs) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!cache.TryGetValue(path, out Object o)) cache[path] = o = Read(path);
			// Each path caches one object, so asking for another type gives null, even where Unity
			// would find an asset of that type at the path.
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		// A `.prefab` file lists component type names, one a line; the template is named after the file.
		static Object Read(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = new[] { ".prefab", ".txt", ".bytes", "", ".wav", ".ogg", ".mp3" }.Select(e => Path.Combine(dir, path + e)).FirstOrDefault(File.Exists);
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file);
			if (ext == ".prefab")
			{
				var g = new GameObject(name, false);
				foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
					g.AddComponent(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
						.First(t => (t.Name == line || t.FullName == line) && typeof(Component).IsAssignableFrom(t)));
				return g;
			}
			if (ext == ".wav" || ext == ".ogg" || ext == ".mp3")
			{
				var clip = (Object)Activator.CreateInstance(typeof(AudioClip), true);
				clip.name = name;
				return clip;
			}
			return new TextAsset { name = name, text = File.ReadAllText(file) };
		}

		internal static void Reset() => cache.Clear();
	}
}
