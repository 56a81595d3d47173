/*
 * Handles collisions for a blade tied to a PlayerMove. A moving boulder whose centre is more than
 * 0.5 above the player explodes and kills the player. A Rock hit plays a random clip, with the
 * rate held back by a countdown timer.
 */
using UnityEngine;

public class BladeCollider : MonoBehaviour
{
	public PlayerMove playerMove;
	public AudioClip[] bladeHitSfx;
	
	public float ColliderUpdateRate = 0.1f;
	private float ColliderUpdateTimer;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer runs down every frame. A Rock hit is only accepted once it is at or below
		// zero, and then it is set back to ColliderUpdateRate.
		ColliderUpdateTimer -= Time.deltaTime;		
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// don't do anything if the player isn't playing
		if (!GameGUI.gamePlaying)
		{
			return;
		}

		if (collision.gameObject.tag == "Boulder")
		{
			BoulderDetails boulderDetails = collision.gameObject.GetComponent<BoulderDetails>();
			
			if (boulderDetails && boulderDetails.isMoving())
			{
				Vector3 boulderPos = collision.gameObject.transform.position;
				if (boulderPos.y - 0.5f > playerMove.gameObject.transform.position.y && playerMove)
				{
					boulderDetails.explodeBoulder();
					playerMove.DieFromBoulder();
				}
			}
		}
		else if ((collision.gameObject.tag == "Rock") && (ColliderUpdateTimer <= 0) && !playerMove.IsGrounded())
		{
			// This is reached only for a Rock while the player is airborne and the cooldown has
			// run out. An empty clip array gives no sound but still resets the timer.
			if (bladeHitSfx.Length > 0) {
				int which = Random.Range(0, bladeHitSfx.Length);
				playSfx(bladeHitSfx[which]);
			}
			ColliderUpdateTimer = ColliderUpdateRate;
		}
	}
	
	/*
	 *  plays a given sfx
	 */
	private void playSfx(AudioClip sfx)
	{
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = sfx;
		// A clip that is already playing is not restarted.
		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}
}
