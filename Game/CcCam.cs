using UnityEngine;

/// <summary>
/// A security camera. Unless isStatic it turns about its y axis from startingRotation through
/// rotationAngle and back at ccCamRotateSpeed, waiting sideReachWait at each end. Its ray, rayLength
/// long from yOffset above it, catches the player.
/// </summary>
public class CcCam : MonoBehaviour
{
	public bool isStatic;
	public float startingRotation;
	public float rotationAngle = 45f;
	public float ccCamRotateSpeed = 20f;
	public float sideReachWait = 1f;
	public float rayLength = 5f;
	public float yOffset;

	private float angle;
	private float turn = 1f;
	private float waitUntil;

	void Update()
	{
		if (!isStatic && Time.time >= waitUntil)
		{
			angle += turn * ccCamRotateSpeed * Time.deltaTime;
			if (angle >= rotationAngle || angle <= 0f)
			{
				angle = Mathf.Clamp(angle, 0f, rotationAngle);
				turn = -turn;
				waitUntil = Time.time + sideReachWait;
			}
		}
		transform.localRotation = Quaternion.Euler(0f, startingRotation + angle, 0f);
		RaycastHit hit;
		if (GameGUI.gamePlaying && Physics.Raycast(transform.position + Vector3.up * yOffset, transform.forward, out hit, rayLength) && hit.collider.tag == "Player")
		{
			GameGUI.playerDied = true;
			GameGUI.playerFreeze = true;
		}
	}
}
