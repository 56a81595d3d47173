// Stand-in of the Unity engine: Time (frames of the host's clock).
namespace UnityEngine
{
	public static class Time
	{
		static float dt;
		internal static bool inFixed;
		internal static float fixedTime;
		internal const float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		/// <summary>
		/// Unlike Unity, time does not read as fixedTime inside fixed steps.
		/// </summary>
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;

		internal static void Advance(float frame)
		{
			dt = frame * timeScale;
			time += dt;
			realtimeSinceStartup += frame;
		}

		internal static void Reset()
		{
			dt = 0; time = 0; realtimeSinceStartup = 0; fixedTime = 0; timeScale = 1; inFixed = false;
		}
	}
}
