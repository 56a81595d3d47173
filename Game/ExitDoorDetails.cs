/*
 * An exit that unlocks once the HUD reports at least GameGUI.required diamonds. On unlocking, it
 * shows an effect, plays a sound and turns the sewer entrance green, all only once. After that, a
 * player entering its trigger wins the game. Start makes it ignore collisions with the player,
 * carryables and active second-player objects. Without a GameHud, the door never opens.
 */
using UnityEngine;

public class ExitDoorDetails : MonoBehaviour {
	public Material greenMaterial;
	public GameObject sewerEntrance;
	public AudioClip openedSfx;
	public GameObject openEffect;
	
	private GameHud gameHud;
	private bool openedDoor;

	private GameObject[] player2Objects;
	
	// Use this for initialization
	void Start () 
	{
		player2Objects = GameObject.FindGameObjectsWithTag("Player2");

		//ignore collision with player
		Collider[] colliders = GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>();
		foreach (Collider collider in colliders) 
		{
			Physics.IgnoreCollision(collider, GetComponent<Collider>());
		}
		//ignore collision with carryables
		GameObject[] carryables = GameObject.FindGameObjectsWithTag("Carry");
		foreach (GameObject carry in carryables) 
		{
			colliders = carry.GetComponents<Collider>();
			foreach (Collider collider in colliders) 
			{
				Physics.IgnoreCollision(collider, GetComponent<Collider>());
			}
		}
		//find gameHud object
		GameObject gameHudObject = GameObject.Find("GameHud");
		if(gameHudObject)
		{
			gameHud = gameHudObject.GetComponent<GameHud>();
		}

		foreach (GameObject player2 in player2Objects) 
		{
			if(player2.activeSelf && player2.activeInHierarchy)
			{
				colliders = player2.GetComponents<Collider>();
				foreach (Collider collider in colliders) 
				{
					Physics.IgnoreCollision(collider, GetComponent<Collider>());
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// openedDoor makes the unlock steps run once. For example, with required 10, the frame the
		// count reaches 10 opens the door, and later frames skip this block.
		if(!openedDoor && gameHud && gameHud.GetDiamondsCollected() >= GameGUI.required)
		{
			//enable effect
			if(openEffect)
			{
				openEffect.SetActive(true);
			}
			openedDoor = true;
			
			//play sounds
			playSfx(openedSfx);
			
			//set sewer entrance to green
			if(sewerEntrance && greenMaterial)
			{
				sewerEntrance.GetComponent<Renderer>().material = greenMaterial;
			}
		}
	}
	
	void playSfx(AudioClip sfx)
	{   
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		if(!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Entering before the door opens does nothing, and OnTriggerEnter does not fire again
		// while the player stays inside, so the player must leave and re-enter.
		if(openedDoor && other.tag == "Player")
		{
			//stop door effect
			if(openEffect)
			{
				openEffect.SetActive(false);
			}
			
			PlayerMove pm = other.gameObject.GetComponent<PlayerMove>();
			if(pm)
			{
				pm.GameWon();
			}
		}
	}
}
