/*
 * Drives an enemy through a CharacterMotor. While its sight trigger is colliding, it moves toward
 * the detected object. When the attack trigger has collided, it plays a siren, flags the player as
 * dead and calls each species component that is set, unless the bat's ghost mode is on. The
 * animator's Moving and Attacking bools follow these two triggers. FixedUpdate limits speed and
 * turns the enemy each physics step.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]

public class EnemyAI : MonoBehaviour {

	public BatEnemyDetails batEnemy;
	public RatEnemyDetails ratEnemy;
	public AlligatorEnemyDetails alligatorEnemy;
	public SkunkEnemyDetails skunkEnemy;
	
	public bool notGhost;
	
	
	public AudioClip sirenSfx;
	
	public GameObject sightBounds;
	
	public GameObject attackBounds;
	public Vector3 bounceForce = new Vector3(0, 13 ,0); 
	public float pushForce = 10;
	public float pushHeight = 7;
	public int attackDmg = 1;
	
	public Animator animatorController;
	
	public bool chase = true; // Chase its target (who stumbles on the bounds)
	public float acceleration = 35;
	public float deceleration = 8;
	public float rotateSpeed =0.7f;
	public float speedLimit = 10;
	public bool ignoreY = true;	// if the navigation is not in 2D, set this to false
	public float chaseStopDistance = 0.7f; // keep some distance from the target
	
	//hidden
	private TriggerParent sightTrigger;
	private TriggerParent attackTrigger;
	private CharacterMotor characterMotor;
	
	
	//Manage Components dependencies on Awake
	void Awake()
	{
		// This is forced to true on Awake, whatever the inspector holds.
		notGhost = true;
	
		characterMotor = GetComponent<CharacterMotor>();
		
		// The tag is enforced so that tag lookups such as the diamond's collision setup, which
		// runs later in Start, include this enemy.
		if(tag != "Enemy")
		{
			tag = "Enemy";
			Debug.LogWarning("'EnemyAI' script attached to object without 'Enemy' tag, it has been assign automatically", transform);
		}
		
		if(sightBounds)
		{
			sightTrigger = sightBounds.GetComponent<TriggerParent>();
		}
		
		if(attackBounds)
		{
			attackTrigger = attackBounds.GetComponent<TriggerParent>();
		}

	}
	

	void Update()
	{
		if(sightTrigger && sightTrigger.colliding && chase)
		{
			if(characterMotor && sightTrigger.hitObject)
			{
				characterMotor.MoveTo(sightTrigger.hitObject.transform.position, acceleration, chaseStopDistance, ignoreY);
			}
			
			if(animatorController != null)
			{
				animatorController.SetBool("Moving", true);
			}
		}
		else
		{
			if(animatorController != null)
			{
				animatorController.SetBool("Moving", false);
			}
		}
		
		if(attackTrigger && attackTrigger.collided) // If attack is collided, attack Miko
		{
			if(batEnemy && batEnemy.isGhostOn())
			{
				//do nothing shes a ghost!
			}
			else
			{
				// The kill actions happen only while a game is playing, but the Attacking
				// animation is still set outside play.
				if(GameGUI.gamePlaying)
				{
					// If the source is already playing, the siren is not restarted.
					playSfx(sirenSfx);
					GameGUI.playerDied = true;
					
					// Several species references may be set, and each one that is set gets its own
					// kill call.
					if(alligatorEnemy)
					{
						alligatorEnemy.EatMiko();
						GameGUI.bloodExplode = true;
					}
					
					if(ratEnemy)
					{
						ratEnemy.KillMiko();
						GameGUI.playerPunched = true;
					}

					if(batEnemy)
					{
						batEnemy.EatMiko();
						GameGUI.bloodExplode = true;
					}

					if(skunkEnemy)
					{
						skunkEnemy.KillMiko();
					}
				}
				
				if(animatorController != null)
				{
					animatorController.SetBool("Attacking", true);
				}
			}
		}
		else
		{
			if(animatorController != null)
			{
				animatorController.SetBool("Attacking", false);
			}
		}
	}
	
	//Calculated in fixedDeltaTime to avoid Rotation Jitter
	void FixedUpdate () {
		// GetComponent is guaranteed to find a CharacterMotor because of the RequireComponent
		// attribute.
		characterMotor.ManageSpeed(deceleration, speedLimit, ignoreY);
		characterMotor.RotateToVelocity(rotateSpeed, ignoreY);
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
}
