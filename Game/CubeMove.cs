using UnityEngine;

/// <summary>
/// Moves this object to the mouse's world point while dragged; nothing else reacts.
/// </summary>
public class CubeMove : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnMouseDown() {
		
	}
	void OnMouseDrag() {
	    Vector3 mouseWorld = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Debug.Log("Cube Position: "+transform.position);
		Debug.Log("MouseWorld Position: "+mouseWorld);
		Debug.Log("Mouse Position: "+Input.mousePosition);
		
		transform.position = mouseWorld;
	}
}
