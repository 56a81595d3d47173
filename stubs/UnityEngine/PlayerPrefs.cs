// Stand-in of the Unity engine: PlayerPrefs, kept as key<TAB>value lines in PlayerPrefs.txt.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return prefs;
			}
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		/// <summary>
		/// Stored as text, so GetString gives its digits; Unity keeps the types apart and returns
		/// the default.
		/// </summary>
		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
		public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "\t" + p.Value));
		}

		internal static void Reset() => prefs = null;
	}
}
