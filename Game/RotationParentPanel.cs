/*
 * Turns a panel about its X axis by one degree per frame, at a fixed Y of 270, for as many frames
 * as rotatePanel queued.
 */
using UnityEngine;

public class RotationParentPanel : MonoBehaviour {
	public float initialXRotate;
	public float rotateAmount;
	public AudioClip rotatingSfx;
	float rotatingAmount = 0;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per Frame
	void Update () {
		// rotateAmount 90 gives 90 frames of one degree each, so a 90-degree turn.
		if(rotatingAmount>0)
                {
                        rotatingAmount--;
                        initialXRotate++;
			// Wraps the angle so that 361 becomes 1.
			if(initialXRotate>360)
			{
                                initialXRotate = initialXRotate - 360;
			}
                        transform.rotation = Quaternion.Euler (initialXRotate, 270,0);
                }
	}
	 public void rotatePanel()
        {
                // A request is ignored while a turn is still running, so turns don't stack.
                if(rotatingAmount<1)
                {
                        if(rotatingSfx)
                        {
                                playSfx(rotatingSfx);
                        }
                        rotatingAmount += rotateAmount;
                }
        }
	private void playSfx(AudioClip sfx)
        {
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().clip = sfx;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                        GetComponent<AudioSource>().Play();
                }
        }
}
