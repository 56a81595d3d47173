// Stand-in of the Unity engine: immediate-mode GUI that records what each frame draws and takes the host's clicks.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
	}

	public class GUIContent { }

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public class GUI
	{
		static GUISkin current, builtIn = new GUISkin();
		static string pendingClick, click;
		static Rect lastTextureRect;
		static string lastTexture;

		// What OnGUI drew in the last frame: "label: text", "button: name", "texture: name", "scrollbar: value, size size", "slider: value".
		public static readonly List<string> Drawn = new List<string>();
		// Host: the GUI.Button / GUILayout.Button named so returns true in the next frame. A button
		// without text is named by the texture drawn on its rect just before, else by its style.
		public static void Click(string name) => pendingClick = name;
		// Engine: called before each frame's OnGUI.
		public static void BeginFrame()
		{
			Drawn.Clear();
			click = pendingClick;
			pendingClick = null;
			lastTexture = null;
		}

		internal static bool Press(string name)
		{
			Drawn.Add("button: " + name);
			return click != null && click == name;
		}

		// Setting null gives the built-in skin back.
		public static GUISkin skin { get => current ?? builtIn; set => current = value; }
		public static int depth;
		public static Color color = Color.white;

		public static void Label(Rect position, string text) => Drawn.Add("label: " + text);
		public static void Label(Rect position, string text, GUIStyle style) => Drawn.Add("label: " + text);
		public static bool Button(Rect position, string text) => Press(text);
		public static bool Button(Rect position, string text, GUIStyle style) =>
			Press(text != "" ? text : lastTexture != null && position.Equals(lastTextureRect) ? lastTexture : style.name);
		public static void DrawTexture(Rect position, Texture image)
		{
			lastTexture = image ? image.name : "";
			lastTextureRect = position;
			Drawn.Add("texture: " + lastTexture);
		}
		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			Drawn.Add("scrollbar: " + value.ToString("0.###", CultureInfo.InvariantCulture) + ", size " + size.ToString("0.###", CultureInfo.InvariantCulture));
			return value;
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Drawn.Add("slider: " + value);
			return value;
		}
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		static string typed;

		// Host: the next GUILayout.TextField returns this text.
		public static void NextTextField(string text) => typed = text;

		public static void Label(string text) => GUI.Drawn.Add("label: " + text);
		public static void Label(string text, GUIStyle style) => GUI.Drawn.Add("label: " + text);
		public static bool Button(string text) => GUI.Press(text);
		public static string TextField(string text)
		{
			if (typed != null) { text = typed; typed = null; }
			GUI.Drawn.Add("textfield: " + text);
			return text;
		}
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour { }
}
