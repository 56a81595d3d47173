using UnityEngine;

public class PlayMoleFall : MonoBehaviour {

    private bool falling = false;

	// Use this for initialization
	void Start () {
	    
        // animation has relatively slow joy dance
        gameObject.GetComponent<Animation>()["Anim_Grooving_001"].speed = 0.8f;
    }
	
	// Update is called once per frame
	void Update () {
	    
        if (falling)
        {
            // this is a bit faster than stone falling speed
            gameObject.transform.position += new Vector3(0, -8 * Time.deltaTime, 0);
        }

	}

    /// <summary>
    /// First stage: celebrate once, then ShowHole starts the actual drop via startFall2.
    /// </summary>
    public void startFall1()
    {
        gameObject.GetComponent<Animation>().CrossFade("Anim_Victory_Celebration_001");
        // play the animation once
        gameObject.GetComponent<Animation>().wrapMode = WrapMode.Once;
    }

    public void startFall2()
    {
        falling = true;
    }



}
