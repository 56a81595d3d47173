using UnityEngine;

/// <summary>
/// Plays explodeSfx once on spawn. It needs an AudioSource on the same object.
/// </summary>
public class MineExplode : MonoBehaviour {
	public AudioClip explodeSfx;

	// Use this for initialization
	void Start () {
		if(explodeSfx){
			playSfx(explodeSfx);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void playSfx(AudioClip sfx){
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		// A clip that is already playing is not restarted.
		if(!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
}
