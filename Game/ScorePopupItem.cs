using UnityEngine;

/// <summary>
/// A score popup: shows the points, drifts up toward the camera and is gone after lifeTime.
/// </summary>
public class ScorePopupItem : MonoBehaviour
{
	public Vector3 speed = new Vector3(0f, 1f, -1f);
	public float lifeTime = 1f;

	public void BringItForward(int points)
	{
		GetComponentInChildren<UnityEngine.UI.Text>().text = "+" + points;
		Destroy(gameObject, lifeTime);
	}

	void Update()
	{
		transform.position += speed * Time.deltaTime;
	}
}
