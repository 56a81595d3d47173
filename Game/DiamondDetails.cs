/*
 * A spinning collectible. It picks its material from the current chapter and switches an inner
 * light on or off as the global night flag changes. When a "Player"-tagged trigger enters it, it
 * reports to the HUD, spawns a sound object, reveals a prepared pickup effect and destroys itself.
 * Start makes the diamond ignore physical collisions with the player, enemies, carryables and
 * active second-player objects. Awake must run first because it gathers those second-player
 * objects and builds the effect.
 */
using UnityEngine;

public class DiamondDetails : MonoBehaviour {
	public Material[] diamondMaterials;
	public GameObject pickupEffectPrefab;
	public GameObject collectSoundPrefab;
	public bool collected;
	public GameObject innerLight;
	
	private GameHud gameHud;
	private GameObject pickupEffect;
	private bool nightSet;

	private GameObject[] player2Objects;
	
	void Awake()
	{
		player2Objects = GameObject.FindGameObjectsWithTag("Player2");

		//set the correct texture
		if(GameGUI.globalChapter > -1 && GameGUI.globalChapter < diamondMaterials.Length)
		{
			// The chapter is used only as a valid index. For example, with 3 materials, chapter 2
			// picks the third one, while -1 or 3 keeps the default material.
			gameObject.GetComponent<Renderer>().material = diamondMaterials[GameGUI.globalChapter];
		}
		
		//init the pickup effect
		if(pickupEffectPrefab)
		{
			// The effect is a separate scene object created inactive at the diamond's spot, so it
			// survives the Destroy in Pickup and can be shown afterwards.
			pickupEffect = (GameObject) Instantiate(pickupEffectPrefab, transform.position, Quaternion.Euler(0,0,0));
			pickupEffect.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		//set to night?
		if(GameGUI.isNight)
		{
			if(innerLight)
			{
				innerLight.SetActive(true);
			}
			nightSet = true;
		}
		else
		{
			if(innerLight)
			{
				innerLight.SetActive(false);
			}
			nightSet = false;
		}
		
		//ignore collision with player
		Collider[] colliders = GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>();
		foreach (Collider collider in colliders) 
		{
			Physics.IgnoreCollision(collider, GetComponent<Collider>());
		}
		//ignore collision with enemies
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies) 
		{
			colliders = enemy.GetComponents<Collider>();
			foreach (Collider collider in colliders) 
			{
				Physics.IgnoreCollision(collider, GetComponent<Collider>());
			}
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
		
		// This uses the list gathered in Awake, but only objects still active when Start runs get
		// their collisions ignored.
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
		//set to night?
		if(GameGUI.isNight && !nightSet)
		{
			// nightSet records the state already applied, so SetActive is called only on frames
			// where GameGUI.isNight has flipped.
			if(innerLight)
			{
				innerLight.SetActive(true);
			}
			nightSet = true;
		}
		else if(!GameGUI.isNight && nightSet)
		{
			if(innerLight)
			{
				innerLight.SetActive(false);
			}
			nightSet = false;
		}
		
		//spin diamond
		transform.Rotate(Vector3.up, Time.deltaTime * 150); //150 angle change per second
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Pickup();
		}
	}
	
	void Pickup()
	{
		if(!collected)
		{
			// Marking it collected first stops a second trigger event before the deferred Destroy
			// from counting the diamond twice.
			collected = true;
			//call to GameHud
			if(gameHud)
			{
				gameHud.CollectDiamond(transform.position);
			}
			
			//instantiate collect sound
			Instantiate(collectSoundPrefab, transform.position, Quaternion.Euler(0,0,0));
			
			//show the pickup effect
			if(pickupEffect)
			{
				pickupEffect.SetActive(true);
			}
			
			//remove
			Destroy(gameObject);
		}
	}
}
