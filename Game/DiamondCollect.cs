using UnityEngine;

public class DiamondCollect : MonoBehaviour {
	public AudioClip collectSound;
	private GameHud gameHud;
	
	// Use this for initialization
	void Start () 
	{
		GameObject gameHudObj = GameObject.Find("GameHud");
		if(gameHudObj)
		{
			gameHud = gameHudObj.GetComponent<GameHud>();
		}

		if(collectSound)
		{
			playSfx(collectSound);
		}

		// Removes the sound object with its AudioSource after 1.5 s.
		Destroy(gameObject, 1.5f);
	}
	
	// Update is called once per frame
	void Update () 
	{

	
	}
	
	void playSfx(AudioClip sfx)
	{   
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if(gameHud)
		{
			// Pitch rises with the run count, e.g. run 1 gives 1.0, run 5 gives 1.06.
			GetComponent<AudioSource>().pitch = 1f + ((gameHud.diamondRunCount-1)*0.015f);
		}
		// A clip already playing is not restarted.
		if(!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}
}
