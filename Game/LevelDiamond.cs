/*
 * Spins the object constantly; between StartPulse and StopPulse it spins twice as fast and its
 * uniform scale swings between about 140 and 280 at 7 units per second, then returns to 200 the
 * frame after stopping.
 */
using UnityEngine;

public class LevelDiamond : MonoBehaviour {

	bool pulsing = false;
	bool wasPulsing = false;
	bool growing = false;
	float scale = 200.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate( Vector3.up, Time.deltaTime * 100 );
		if(pulsing)
		{
			transform.Rotate( Vector3.up, Time.deltaTime * 100 );
			if(growing)
			{
				scale += Time.deltaTime*7;
				if(scale > 280f)
				{
					growing = false;
				}
			}else{
				scale -= Time.deltaTime*7;
				if(scale < 140f)
				{
					growing = true;
				}			
			}
			transform.localScale = new Vector3(scale, scale, scale);
		}else if (wasPulsing)
		{
			wasPulsing = false;
			scale = 200f;
			transform.localScale = new Vector3(200f,200f,200f);
		}
	}

	public void StartPulse()
	{
		pulsing = true;
		wasPulsing = true;
		// Each pulse starts from 200 and grows first.
		scale = 200f;
		growing = true;
	}

	public void StopPulse()
	{
		pulsing = false;
	}
}
