using UnityEngine;

public class LaserManager : MonoBehaviour {

	GameObject gun;
	public  float LaserAngle = 45.0f;

	// Use this for initialization
	void Start () {
		// If several objects are named Gun, only one of them is turned.
		gun = GameObject.Find ("Gun").gameObject;
		gun.transform.eulerAngles = new Vector3(0.0f,LaserAngle,0.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
