using System.Collections;
using UnityEngine;

/// <summary>
/// A plane before the camera that fades in to cover the view.
/// </summary>
public class FadePlane : MonoBehaviour
{
	public float fadeTime = 0.5f;

	/// <summary>
	/// Fades the plane from clear to opaque over fadeTime, then loads GameGUI.loadScene.
	/// </summary>
	public IEnumerator reloadScene()
	{
		Material material = GetComponent<Renderer>().material;
		Color color = material.color;
		for (float t = 0f; t < fadeTime; t += Time.deltaTime)
		{
			color.a = t / fadeTime;
			material.color = color;
			yield return null;
		}
		Application.LoadLevel(GameGUI.loadScene);
	}
}
