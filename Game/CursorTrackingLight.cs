/*
 * Each frame, raycasts from the mouse; on a hit, enables the light one unit above the point,
 * otherwise disables it.
 */
using UnityEngine;

public class CursorTrackingLight : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		RaycastHit hit;
		if(Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){
			transform.position=hit.point+Vector3.up;
			GetComponent<Light>().enabled=true;
		}
		else GetComponent<Light>().enabled=false;
	}
}
