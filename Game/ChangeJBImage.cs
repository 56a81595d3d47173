using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an image and a sony sprite. The class does no work on its own.
/// </summary>
public class ChangeJBImage : MonoBehaviour {

	public Image image;
	public Sprite sonySprite;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
