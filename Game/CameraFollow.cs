using UnityEngine;

/// <summary>
/// Moves this camera toward target + targetOffset, followSpeed being how quickly it closes in.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public Vector3 targetOffset = new Vector3(0f, 0.5f, -3f);
	public float followSpeed = 6f;

	void LateUpdate()
	{
		if (target)
		{
			transform.position = Vector3.Lerp(transform.position, target.position + targetOffset, followSpeed * Time.deltaTime);
		}
	}
}
