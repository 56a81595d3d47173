// Stand-in of the Unity engine: Application, Screen, Debug, Random, SystemLanguage.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Polish = 27, Portuguese = 28, Spanish = 34 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying => true;
		/// <summary>
		/// Always English in this stub, unlike Unity, which reports the language of the device it
		/// runs on.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static string dataPath => Environment.GetEnvironmentVariable("DATA_PATH") ?? Directory.GetCurrentDirectory();
		public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");

		public static void LoadLevel(string name) => Engine.LoadScene(name, null);
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.loads.Add(op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(index.ToString());
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		/// <summary>
		/// Only prints a line in this stub, while Unity closes the running player.
		/// </summary>
		public static void Quit() => Console.WriteLine("Application.Quit");
	}

	public class UnityException : Exception { }

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the ray as a line in the Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int s;
		public static int seed { get { return s; } set { s = value; rng = new System.Random(value); } }
		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}
}
