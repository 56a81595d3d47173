using UnityEngine;

/// <summary>
/// A laser turning about its y axis from startingRotationY at rotationSpeed degrees a second
/// (direction 1 or -1). Its beam, laserReach long, is drawn by the LineRenderer and kills the
/// player it touches.
/// </summary>
public class RotaryLaser : MonoBehaviour
{
	public float direction = 1f;
	public float startingRotationY;
	public float rotationSpeed = 30f;
	public float laserReach = 5f;

	private float angle;

	void Start()
	{
		angle = startingRotationY;
	}

	void Update()
	{
		angle += direction * rotationSpeed * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0f, angle, 0f);
		Vector3 end = transform.position + transform.forward * laserReach;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, laserReach))
		{
			end = hit.point;
			if (hit.collider.tag == "Player" && GameGUI.gamePlaying)
			{
				GameGUI.playerDied = true;
				GameGUI.playerExplode = true;
			}
		}
		LineRenderer line = GetComponent<LineRenderer>();
		line.SetPosition(0, transform.position);
		line.SetPosition(1, end);
	}
}
