/*
 * Spins the object about its vertical axis at 90 degrees per second.
 */
using UnityEngine;

public class KeyRotator : MonoBehaviour {

	float rotationSpeed =  90f;

	void Update () {

	    transform.Rotate(0,Time.deltaTime*rotationSpeed,0);
	
	}

}
