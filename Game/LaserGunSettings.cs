/*
 * At start, sets the child LaserGun mesh to a world yaw picked from an inspector enum, and turns
 * the whole object by a fixed yaw step on each mouse click.
 */
using UnityEngine;

public class LaserGunSettings : MonoBehaviour {

	float fYRotation;
	float fLaserGunAngle;

	public  LaserAngle LaserGunAngle = LaserAngle.A12;
	public float AngleStepRotation = 45.0f;
		
	public enum LaserAngle
	{
		A0 = 0,
		A12 = 1,
		A15 = 2,
		A30 = 3,
		A45 = 4,
		A60 = 5,
	}

	// Use this for initialization
	void Start () {
		fYRotation = transform.rotation.eulerAngles.y;
		Transform tMesh = transform.FindChild ("LaserGun");
		switch(LaserGunAngle)
		{
			case LaserAngle.A0:  fLaserGunAngle = 0.0f;break;
			case LaserAngle.A12:  fLaserGunAngle = 12.0f;break;
			case LaserAngle.A15:  fLaserGunAngle = 15.0f;break;
			case LaserAngle.A30:  fLaserGunAngle = 30.0f;break;
			case LaserAngle.A45:  fLaserGunAngle = 45.0f;break;
			case LaserAngle.A60:  fLaserGunAngle = 60.0f;break;
		}
		// This sets world rotation, so the mesh's starting yaw ignores the parent's yaw, but later
		// parent turns still carry it.
		tMesh.rotation = Quaternion.Euler (new Vector3 (0.0f, fLaserGunAngle , 0.0f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown()
	{
		fYRotation += AngleStepRotation;
		transform.rotation = Quaternion.Euler (new Vector3 (0.0f, fYRotation, 0.0f));
	}
}
