/*
 * Swings the camera and swivel models back and forth around the y axis between StartAngle and
 * EndAngle, easing toward each end and reversing once within 10 degrees, with the cable model
 * hidden from the start.
 */
using UnityEngine;

public class AutoPan : MonoBehaviour {
	
	public GameObject CableModel;
	public GameObject CameraModel;
	public GameObject SwivelModel;
	
	private float currentAngle;
	
	public float TurnSpeed = 0.25f;
	public float StartAngle = 90;
	public float EndAngle = 270;
	
	/// <summary>
	/// 1 means heading toward StartAngle and 0 toward EndAngle; currentAngle starts at 0.
	/// </summary>
	private int moveDir = 1;
	
	// Use this for initialization
	void Start () {
		CableModel.GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(moveDir == 1){
			if(Mathf.Abs(StartAngle - currentAngle) > 10.0f){
				// LerpAngle covers the fraction TurnSpeed * deltaTime of the remaining gap, so
				// motion slows near the target: at 0.25 and 0.02 s frames the first step from 0
				// toward 90 is 0.45 degrees.
				currentAngle = Mathf.LerpAngle(currentAngle, StartAngle, TurnSpeed * Time.deltaTime);
			}
			else{
				moveDir = 0;
			}
		}
		else{
			if(Mathf.Abs(EndAngle - CameraModel.transform.rotation.eulerAngles.y) > 10.0f){
				currentAngle = Mathf.LerpAngle(currentAngle, EndAngle, TurnSpeed * Time.deltaTime);
			}
			else{
				moveDir = 1;
			}
			
		}
		
		CameraModel.transform.eulerAngles = new Vector3 ( CameraModel.transform.rotation.eulerAngles.x , currentAngle , CameraModel.transform.rotation.eulerAngles.z );
		SwivelModel.transform.eulerAngles = new Vector3 ( SwivelModel.transform.rotation.eulerAngles.x , currentAngle , SwivelModel.transform.rotation.eulerAngles.z );
	}
}
