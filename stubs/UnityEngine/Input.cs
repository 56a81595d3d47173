// Stand-in of the Unity engine: Input, state the host sets (Down/Up last one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Tab = 9, Escape = 27, Menu = 319, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton7 = 337 }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
		public static Vector3 mousePosition;
		// The host has no touch screen nor joysticks.
		public static Touch[] touches => new Touch[0];
		public static int touchCount => 0;
		public static bool anyKeyDown => down.Count > 0;

		static void Set(object k, bool on)
		{
			if (on ? held.Add(k) : held.Remove(k)) (on ? down : up).Add(k);
		}
		public static void SetButton(string name, bool on) => Set(name, on);
		public static void SetKey(KeyCode key, bool on) => Set(key, on);
		public static void SetMouseButton(int button, bool on) => Set(-1 - button, on);
		public static void SetAxis(string name, float value) => axes[name] = value;

		/// <summary>
		/// A name the host never set gives 0 here, where Unity throws for an axis not set up; the
		/// set value also comes back as is, without Unity's smoothing.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(-1 - button);
		public static bool GetMouseButtonDown(int button) => down.Contains(-1 - button);
		public static bool GetMouseButtonUp(int button) => up.Contains(-1 - button);
		public static string[] GetJoystickNames() => new string[0];

		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset()
		{
			axes.Clear(); held.Clear(); EndFrame();
			mousePosition = Vector3.zero;
		}
	}
}
