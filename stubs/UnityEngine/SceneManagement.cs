// Stand-in of the Unity engine: SceneManagement (the host builds each scene in sceneLoaded).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, false, null);
		public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName };
		internal static void Loaded(string name, bool additive) => sceneLoaded?.Invoke(new Scene { name = name }, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
	}
}
