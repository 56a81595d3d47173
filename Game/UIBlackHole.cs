using UnityEngine;

/// <summary>
/// The blackout image: hidden until Close grows it over the screen in closeTime. animating is true
/// while it grows.
/// </summary>
public class UIBlackHole : MonoBehaviour
{
	public static bool animating;
	public float closeTime = 1.5f;

	private float closed;

	void Awake()
	{
		transform.localScale = Vector3.zero;
	}

	public void Close()
	{
		closed = 0f;
		animating = true;
	}

	void Update()
	{
		if (!animating)
		{
			return;
		}
		closed = Mathf.Min(1f, closed + Time.deltaTime / closeTime);
		transform.localScale = Vector3.one * closed;
		if (closed >= 1f)
		{
			animating = false;
		}
	}

	void OnDestroy()
	{
		// A scene change mid-close must not leave the next scene's GUI blocked.
		animating = false;
	}
}
