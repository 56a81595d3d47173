// Stand-in of the Unity engine: SceneManagement (the host builds each scene in sceneLoaded).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, null);
		internal static void Loaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
	}
}
