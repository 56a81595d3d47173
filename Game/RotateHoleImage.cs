/*
 * Plays a four-frame texture animation once. startTextureRotate schedules rotateTexture every 0.12
 * s after a 0.05 s delay. The first tick activates the object and shows textures[0], ticks two to
 * four show textures 1 to 3, and the fifth cancels the repeat, so at least four textures are
 * needed.
 */
using UnityEngine;

public class RotateHoleImage : MonoBehaviour
{
	public Texture[] textures;
	int textureOn;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void startTextureRotate() {
		InvokeRepeating("rotateTexture", 0.05f, 0.12f);
	}

	void rotateTexture() {
		++textureOn;
		switch (textureOn) {
			case 1:
				gameObject.SetActive(true);
				gameObject.GetComponent<Renderer>().material.mainTexture = textures[0];
				break;
			case 2:
				gameObject.GetComponent<Renderer>().material.mainTexture = textures[1];
				break;
			case 3:
				gameObject.GetComponent<Renderer>().material.mainTexture = textures[2];
				break;
			case 4:
				gameObject.GetComponent<Renderer>().material.mainTexture = textures[3];
				break;
			case 5:
				CancelInvoke("rotateTexture");
				break;
		}
	}
}
