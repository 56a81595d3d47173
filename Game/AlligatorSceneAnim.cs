/*
 * Runs a repeating idle animation cycle on this object's Animation component. RotateAnimation is
 * first called from Start and then schedules itself again with Invoke, so the loop keeps going
 * without Update.
 */
using UnityEngine;

public class AlligatorSceneAnim : MonoBehaviour
{
	private int animOn;

	// Use this for initialization
	void Start ()
	{
		RotateAnimation();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void RotateAnimation()
	{
		animOn ++;
		// animOn steps through 1, 2, 3, 0 and repeats, giving Fidget_001, idle, Fidget_002, idle.
		if (animOn == 4)
		{
			animOn = 0;
		}

		if (animOn == 1)
		{
			// The fidget clips play at 0.8 speed, and each next call is timed for that slower
			// play.
			gameObject.GetComponent<Animation>()["Fidget_001"].speed = 0.8f;
			if (!gameObject.GetComponent<Animation>().IsPlaying("Fidget_001"))
			{
				gameObject.GetComponent<Animation>().CrossFade("Fidget_001");
			}
			Invoke("RotateAnimation", 3.6f);
		}
		else if (animOn == 3)
		{
			gameObject.GetComponent<Animation>()["Fidget_002"].speed = 0.8f;
			if (!gameObject.GetComponent<Animation>().IsPlaying("Fidget_002"))
			{
				gameObject.GetComponent<Animation>().CrossFade("Fidget_002");
			}
			Invoke("RotateAnimation", 4.2f);
		}
		else
		{
			if (!gameObject.GetComponent<Animation>().IsPlaying("Idle_001"))
			{
				gameObject.GetComponent<Animation>().CrossFade("Idle_001");
			}
			// Idle lasts a random 1 to 3 seconds before the next step.
			Invoke("RotateAnimation", Random.Range(1f, 3f)); 
		}
	}
}
