/*
 * Drives an enemy that watches a zone beside itself for the player and lobs a ball at them. Awake
 * pre-builds one inactive thrown ball that every toss reuses. Update toggles the eyes with
 * GameGUI.isNight and checks the left and/or right zone by movementType and facing. On a hit it
 * shows the held ball, pauses the idle cycle and schedules MiddleToss at 0.9 s and EndToss at 2.2
 * s. RotateAnimation is a self-rescheduling fidget/idle loop that EndToss restarts. KillMiko leads
 * into ExplodeThings, which spawns four effects and sets GameGUI.playerExplode, and lava particles
 * call DieFromBoulder.
 */
using System;
using UnityEngine;

public class SkunkEnemyDetails : MonoBehaviour
{
	public float force = 10f;

	public float waitTime = 1f;

	public GameObject rightEye;

	public GameObject leftEye;

	/// <summary>
	/// 1 watches only the left zone and 2 only the right. 3 turns toward the player every frame and
	/// watches the side it faces. Any other value watches nothing.
	/// </summary>
	public int movementType;

	public GameObject skunkExplodeEffectPrefab;

	public GameObject atomBall;

	public GameObject atomBallPrefab;

	public GameObject atomExplodeEffectPrefab;

	private GameObject atomBallThrow;

	private bool facingLeft;

	private bool facingRight;

	private float farSweep = 0.7f;

	private float closeSweep = 0.4f;

	private double lastEnemyColliderTime;

	/// <summary>
	/// Wall-clock seconds from GetCurrentTime at the last detection; 0 means none yet, so the first
	/// detection skips the cooldown.
	/// </summary>
	private double lastEnemyFoundTime;

	private bool nightSet;

	/// <summary>
	/// Step in RotateAnimation's four-step cycle; 0 before the first call.
	/// </summary>
	private int animOn;

	private GameObject player;

	private void Awake()
	{
		// Created once here and repositioned in MiddleToss, so each enemy has only one thrown
		// ball.
		atomBallThrow = (GameObject)Instantiate(atomBallPrefab, base.transform.position, Quaternion.Euler(0f, 0f, 0f));
		atomBallThrow.SetActive(false);
	}

	private void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		if (GameGUI.isNight)
		{
			if (rightEye)
			{
				rightEye.SetActive(true);
			}
			if (leftEye)
			{
				leftEye.SetActive(true);
			}
			nightSet = true;
		}
		else
		{
			if (rightEye)
			{
				rightEye.SetActive(false);
			}
			if (leftEye)
			{
				leftEye.SetActive(false);
			}
			nightSet = false;
		}
		atomBall.SetActive(false);
		// Starts the idle cycle: animOn goes from 0 to 1, so Fidget_001 plays first.
		RotateAnimation();
	}

	private void Update()
	{
		// nightSet remembers the last applied state, so the eyes change only when GameGUI.isNight
		// flips, not every frame.
		if (GameGUI.isNight && !nightSet)
		{
			if (rightEye)
			{
				rightEye.SetActive(true);
			}
			if (leftEye)
			{
				leftEye.SetActive(true);
			}
			nightSet = true;
		}
		else if (!GameGUI.isNight && nightSet)
		{
			if (rightEye)
			{
				rightEye.SetActive(false);
			}
			if (leftEye)
			{
				leftEye.SetActive(false);
			}
			nightSet = false;
		}
		if (movementType == 1 || facingLeft)
		{
			// Left zone: player x between 3.5 and 0.5 units left of the enemy, y from 3 below to
			// 0.5 above. With the enemy at (10, 0), a player at (8, -1) is inside and one at (9.7,
			// -1) is not.
			if (player.transform.position.x > base.gameObject.transform.position.x - 3.5f && player.transform.position.x < base.gameObject.transform.position.x - 0.5f && player.transform.position.y > base.gameObject.transform.position.y - 3f && player.transform.position.y < base.gameObject.transform.position.y + 0.5f)
			{
				// A 2.4 s cooldown between detections. During that window the return also skips
				// the rest of Update, including the facing update for type 3.
				if (lastEnemyFoundTime > 0.0 && GetCurrentTime() - lastEnemyFoundTime < 2.4f)
				{
					return;
				}
				atomBall.SetActive(true);
				lastEnemyFoundTime = GetCurrentTime();
				// Stops the pending idle step so it cannot cross-fade over the attack; EndToss
				// restarts the cycle.
				CancelInvoke("RotateAnimation");
				Invoke("MiddleToss", 0.9f);
				Invoke("EndToss", 2.2f);
				if (!base.gameObject.GetComponent<Animation>().IsPlaying("Attack_001"))
				{
					base.gameObject.GetComponent<Animation>().CrossFade("Attack_001");
				}
			}
		}
		if (movementType == 2 || facingRight)
		{
			// Mirror of the left zone: x between 0.5 and 3.5 units to the right.
			if (player.transform.position.x < base.gameObject.transform.position.x + 3.5f && player.transform.position.x > base.gameObject.transform.position.x + 0.5f && player.transform.position.y > base.gameObject.transform.position.y - 3f && player.transform.position.y < base.gameObject.transform.position.y + 0.5f)
			{
				if (lastEnemyFoundTime > 0.0 && GetCurrentTime() - lastEnemyFoundTime < 2.4f)
				{
					return;
				}
				atomBall.SetActive(true);
				lastEnemyFoundTime = GetCurrentTime();
				CancelInvoke("RotateAnimation");
				Invoke("MiddleToss", 0.9f);
				Invoke("EndToss", 2.2f);
				if (!base.gameObject.GetComponent<Animation>().IsPlaying("Attack_001"))
				{
					base.gameObject.GetComponent<Animation>().CrossFade("Attack_001");
				}
			}
		}
		// Facing is set after the zone checks, so those checks use the previous frame's facing.
		// Rotations of 240 and 100 about y turn the model toward the player.
		if (movementType == 3)
		{
			if (player.transform.position.x < base.gameObject.transform.position.x)
			{
				facingLeft = true;
				facingRight = false;
				base.transform.rotation = Quaternion.Euler(0f, 240f, 0f);
			}
			else
			{
				facingLeft = false;
				facingRight = true;
				base.transform.rotation = Quaternion.Euler(0f, 100f, 0f);
			}
		}
	}

	private void MiddleToss()
	{
		if (atomBallPrefab)
		{
			// Launches from the held ball's spot at z 20.3, with velocity left over from the
			// previous throw cleared.
			Vector3 throwPosition = atomBall.transform.position;
			throwPosition.z = 20.3f;
			atomBallThrow.transform.position = throwPosition;
			atomBallThrow.GetComponent<Rigidbody>().velocity = Vector3.zero;
			atomBallThrow.SetActive(true);
			if (movementType == 1 || facingLeft)
			{
				float distanceX = player.transform.position.x - base.gameObject.transform.position.x;
				// Impulse x is the horizontal gap nudged 0.3 outward and y is twice its size, so a
				// farther player gets a higher, longer lob. A player 3 units left gives (-3.3, 6,
				// 0).
				atomBallThrow.GetComponent<Rigidbody>().AddForce(distanceX - 0.3f, Mathf.Abs(distanceX * 2f), 0f, ForceMode.Impulse);
			}
			if (movementType == 2 || facingRight)
			{
				float distanceX = player.transform.position.x - base.gameObject.transform.position.x;
				atomBallThrow.GetComponent<Rigidbody>().AddForce(distanceX + 0.3f, Mathf.Abs(distanceX * 2f), 0f, ForceMode.Impulse);
			}
		}
		// Hidden even when no prefab is set, so the held ball vanishes at the throw moment.
		atomBall.SetActive(false);
	}

	private void EndToss()
	{
		// 4 makes the next increment reach 5, which wraps to 0, so the cycle resumes with
		// Idle_001.
		animOn = 4;
		RotateAnimation();
	}

	public double GetCurrentTime()
	{
		// Wall-clock seconds since the Unix epoch, independent of Time.timeScale and pausing.
		return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	public void KillMiko()
	{
		// Zeroes its motion, then gives an instant upward velocity of 3.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().AddForce(0f, 3f, 0f, ForceMode.VelocityChange);
		if (GameGUI.gamePlaying)
		{
			player.GetComponent<Rigidbody>().velocity = Vector3.zero;
			if (!base.gameObject.GetComponent<Animation>().IsPlaying("Jump_001"))
			{
				base.gameObject.GetComponent<Animation>().Play("Jump_001");
				base.gameObject.GetComponent<Animation>()["Jump_001"].speed = 1f;
			}
			// The explosion follows only while GameGUI.gamePlaying is true, 0.6 s after the jump
			// starts.
			Invoke("ExplodeThings", 0.6f);
		}
	}

	public void ExplodeThings()
	{
		// Four effects around the enemy at x ±0.5, at y +0.9 and y -0.3.
		Vector3 effectPosition = base.transform.position;
		effectPosition.y += 0.9f;
		effectPosition.x += 0.5f;
		UnityEngine.Object.Instantiate(atomExplodeEffectPrefab, effectPosition, Quaternion.Euler(0f, 0f, 0f));
		effectPosition = base.transform.position;
		effectPosition.y += 0.9f;
		effectPosition.x -= 0.5f;
		UnityEngine.Object.Instantiate(atomExplodeEffectPrefab, effectPosition, Quaternion.Euler(0f, 0f, 0f));
		effectPosition = base.transform.position;
		effectPosition.y -= 0.3f;
		effectPosition.x += 0.5f;
		UnityEngine.Object.Instantiate(atomExplodeEffectPrefab, effectPosition, Quaternion.Euler(0f, 0f, 0f));
		effectPosition = base.transform.position;
		effectPosition.y -= 0.3f;
		effectPosition.x -= 0.5f;
		UnityEngine.Object.Instantiate(atomExplodeEffectPrefab, effectPosition, Quaternion.Euler(0f, 0f, 0f));
		GameGUI.playerExplode = true;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Rock")
		{
			// Landing on a Rock freezes the body so physics stops moving it.
			GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	private void OnParticleCollision(GameObject other)
	{
		switch (other.tag)
		{
		case "Lava":
			DieFromBoulder();
			break;
		}
	}

	public void DieFromBoulder()
	{
		if (skunkExplodeEffectPrefab)
		{
			// The effect is placed at z 20.7 whatever the enemy's depth; Destroy follows even
			// without a prefab.
			UnityEngine.Object.Instantiate(skunkExplodeEffectPrefab, new Vector3(base.transform.position.x, base.transform.position.y, 20.7f), Quaternion.Euler(0f, 0f, 0f));
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void RotateAnimation()
	{
		// Cycle: 1 plays Fidget_001 for 3.5 s and 3 plays Fidget_002 for 3.3 s. 0 and 2 play
		// Idle_001 for a random 1.5 to 4.5 s. Each call schedules the next, so only CancelInvoke
		// stops the loop.
		animOn++;
		if (animOn >= 4)
		{
			animOn = 0;
		}
		if (animOn == 1)
		{
			if (!base.gameObject.GetComponent<Animation>().IsPlaying("Fidget_001"))
			{
				base.gameObject.GetComponent<Animation>().CrossFade("Fidget_001");
			}
			Invoke("RotateAnimation", 3.5f);
		}
		else if (animOn == 3)
		{
			if (!base.gameObject.GetComponent<Animation>().IsPlaying("Fidget_002"))
			{
				base.gameObject.GetComponent<Animation>().CrossFade("Fidget_002");
			}
			Invoke("RotateAnimation", 3.3f);
		}
		else
		{
			if (!base.gameObject.GetComponent<Animation>().IsPlaying("Idle_001"))
			{
				base.gameObject.GetComponent<Animation>().CrossFade("Idle_001");
			}
			Invoke("RotateAnimation", UnityEngine.Random.Range(1.5f, 4.5f));
		}
	}
}
