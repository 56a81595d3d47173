using UnityEngine;

/// <summary>
/// Player contact arms the mine. It explodes explodeTime seconds later and clears tagged objects
/// within explodeSize.
/// </summary>
public class MineDetails : MonoBehaviour {
	
	public AudioClip triggeredSfx;					// Sound incase the player touched the tirgger
	public GameObject mineExplodeEffectPrefab;		// Mineeeeee
	public GameObject tinyExplodeEffectPrefab;		// Things die
	
	public float explodeTime;						// After which time should the mine explode
	public float explodeSize;						// What is the size of the explosion
	
	
	private bool triggered;							// If we triggered the explosion activate
	
	void Start () {
	
	}

	void Update () {
		if(triggered){
		transform.Rotate(100*Time.deltaTime,-70*Time.deltaTime,170*Time.deltaTime);		// Rotation thingggy for some cool effect
		}
	}

	void OnTriggerEnter(Collider other) {
		// The latch stops repeated contacts from scheduling Explode more than once.
		if(!triggered){
			// Both player tags arm the mine, but ExplodeThings kills only "Player".
			if (other.tag == "Player" || other.tag == "Player2") {
				
				if (triggeredSfx){

					playSfx(triggeredSfx);
				}
				triggered = true;
				Invoke ("Explode" , explodeTime);
			}
		}
	}

	public void Explode(){
		if(mineExplodeEffectPrefab){
			// z is fixed at 20.7, so effects sit on that depth plane whatever the mine's z.
			Instantiate(mineExplodeEffectPrefab,new Vector3(transform.position.x,transform.position.y, 20.7f),Quaternion.Euler(280,0,0));
		}
		
		// Damage lands 0.2 s after the effect appears.
		Invoke ("ExplodeThings" , 0.2f);
	}

	public void ExplodeThings(){
		
		// Collects all of the things around the game object and checks what are they
		Collider[] explodeZone = Physics.OverlapSphere (transform.position, explodeSize);
		foreach (Collider explodeMe in explodeZone){

				// If the player touched the explosion make him go WAHHAHAHWAH (dead)
				if(explodeMe.gameObject.tag == "Player"){
					// tinyExplodeEffectPrefab is not checked here and must be set whenever a
					// Player, Enemy or Boulder can be in range.
					Instantiate(tinyExplodeEffectPrefab,new Vector3(explodeMe.gameObject.transform.position.x,explodeMe.gameObject.transform.position.y,20.7f),Quaternion.Euler(0,0,0));
					GameGUI.playerDied = true;
					GameGUI.bloodExplode = true;
				}

				// If it was an enemy kill the enemy and do a small kaboom
				if(explodeMe.gameObject.tag == "Enemy"){
					Instantiate(tinyExplodeEffectPrefab,new Vector3(explodeMe.gameObject.transform.position.x,explodeMe.gameObject.transform.position.y,20.7f),Quaternion.Euler(0,0,0));
					Destroy(explodeMe.gameObject);
				}

			// If it was a boulder also destroy it (it cannot blow up)
			if(explodeMe.gameObject.tag == "Boulder"){
				Instantiate(tinyExplodeEffectPrefab,new Vector3(explodeMe.gameObject.transform.position.x,explodeMe.gameObject.transform.position.y,20.7f),Quaternion.Euler(0,0,0));
				Destroy(explodeMe.gameObject);
			}

		}
		// The mine removes itself, so each mine explodes once.
		Destroy (gameObject);		// Auto explosion
	}	
	
	///
	/// Calls
	///
	
	void playSfx(AudioClip sfx){
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if (!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
}
