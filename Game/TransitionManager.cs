using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the menus' scenes. Made on first use and gone with the scene it loads, so instance and
/// Instance are the same object. With fade the screen darkens over fadeTime before the load.
/// </summary>
public class TransitionManager : MonoBehaviour
{
	public float fadeTime = 0.05f;

	private static TransitionManager current;
	private float fade;
	private string sceneToLoad;

	public static TransitionManager instance
	{
		get { return Instance; }
	}

	public static TransitionManager Instance
	{
		get
		{
			if (current == null)
			{
				current = new GameObject("TransitionManager").AddComponent<TransitionManager>();
			}
			return current;
		}
	}

	public void LoadScene(string sceneName, bool fadeOut = false)
	{
		if (fadeOut)
		{
			sceneToLoad = sceneName;
		}
		else
		{
			SceneManager.LoadScene(sceneName);
		}
	}

	void Update()
	{
		if (sceneToLoad == null)
		{
			return;
		}
		fade += Time.deltaTime / fadeTime;
		if (fade >= 1f)
		{
			SceneManager.LoadScene(sceneToLoad);
		}
	}

	void OnGUI()
	{
		if (fade > 0f)
		{
			GUI.color = new Color(0f, 0f, 0f, fade);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
		}
	}
}
