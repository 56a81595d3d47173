using UnityEngine;

public class ImpulseBoulder : MonoBehaviour {

	public float downForce = -20;

	// Use this for initialization
	void Start () {
        // A single impulse at spawn: the starting speed is downForce over mass, so -20 on a mass
        // of 2 falls at 10 units/s.
        GetComponent<Rigidbody>().AddForce(0f,downForce,0f, ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
	}

}
