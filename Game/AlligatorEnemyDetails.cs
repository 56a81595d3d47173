/*
 * Drives an underwater alligator enemy whose eye objects follow GameGUI.isNight. When movementType
 * is above zero it is pushed sideways without stopping. When movementType is 0 it stays below the
 * water line and turns toward a nearby submerged player. If the player lines up on one axis and no
 * rock blocks the way, StartAttack plays a ramp-up animation, StartMoving begins the push 0.6 s
 * later, and StopAttack ends it on arrival, on collision or after 4 s, restarting the idle
 * animation cycle. A moving boulder from above or a lava particle kills it.
 */
using UnityEngine;
using System;

public class AlligatorEnemyDetails : MonoBehaviour {
	
	public GameObject rightEye;
	public GameObject leftEye;
	public int movementType;
	public GameObject alligatorExplodeEffectPrefab;
	private bool goingLeft = false;
	private bool goingRight = false;
	private bool goingUp = false;
	private bool goingDown = false;
	private bool attacking = false;
	private bool moving = false;
	private Vector3 attackPosition;
	/// <summary>
	/// Unix seconds of the last reaction to an EnemyCollider; 0 means none yet. OnTriggerStay uses
	/// it to space reactions at least 0.30 s apart.
	/// </summary>
	private double lastEnemyColliderTime;
	private bool nightSet = false;
	/// <summary>
	/// Step counter of the idle cycle in RotateAnimation, kept in 0..3.
	/// </summary>
	private int animOn = 0;
	private GameObject player;
	/// <summary>
	/// Scaled by deltaTime and applied as acceleration; vertical pushes use force/4.5, about 133.
	/// </summary>
	private float force = 600F;
	/// <summary>
	/// farSweep is the axis tolerance for lining up with the player; closeSweep is the radius of
	/// the obstacle probes in the CanGo methods.
	/// </summary>
	private float farSweep = 0.7F;
	private float closeSweep = 0.4F;

	void Start() {
		player = GameObject.FindGameObjectWithTag("Player");
		if (GameGUI.isNight == true) {
			if (rightEye)
				rightEye.SetActive(true);
			if (leftEye)
				leftEye.SetActive(true);
			nightSet = true;
		} else {
			if (rightEye)
				rightEye.SetActive(false);
			if (leftEye)
				leftEye.SetActive(false);
			nightSet = false;
		}
		// For movementType above zero this sets moving so Update pushes sideways; otherwise it
		// starts the self-rescheduling idle cycle.
		RotateAnimation();
	}	

	// Update is called once per frame
	void Update () {
		// Checked every frame so the eyes follow day/night changes during play; nightSet avoids
		// calling SetActive every frame.
		if (GameGUI.isNight == true && nightSet == false) {
			if (rightEye)
				rightEye.SetActive(true);
			if (leftEye)
				leftEye.SetActive(true);
			nightSet = true;
		} else if (GameGUI.isNight == false && nightSet == true) {
			if (rightEye)
				rightEye.SetActive(false);
			if (leftEye)
				leftEye.SetActive(false);
			nightSet = false;
		}
		// Eyes still update while paused, but all movement stops here.
		if (GameGUI.gamePlaying == false || GameGUI.gamePaused == true)
			return;
		if (moving == true && movementType == 1) {
			GetComponent<Rigidbody>().AddForce(new Vector3(-force*Time.deltaTime,0,0), ForceMode.Acceleration);
		} else if (moving == true && movementType == 2) {
			GetComponent<Rigidbody>().AddForce(new Vector3(force*Time.deltaTime,0,0), ForceMode.Acceleration);
		} else {
			// Snaps the alligator below the water line; with water at y 10, any y above 9.5
			// becomes 9.49.
			if (transform.position.y > GameGUI.gameGui.getWaterPositionY() - 0.5f) {
				transform.position = new Vector3(transform.position.x, GameGUI.gameGui.getWaterPositionY() - 0.51f, transform.position.z);
			}
			if (moving == true) {
				// Re-clamped each frame because the water level can change during an attack.
				if (attackPosition.y > GameGUI.gameGui.getWaterPositionY() - 0.5f)
					attackPosition.y = GameGUI.gameGui.getWaterPositionY() - 0.5f;
				if (goingUp == true) {
					// Rising also stops as soon as it crosses the water limit, even if the target
					// is higher.
					if ((transform.position.y >= attackPosition.y) || (transform.position.y > GameGUI.gameGui.getWaterPositionY() - 0.5f)) {
						StopAttack ();
					} else {
						GetComponent<Rigidbody>().AddForce (new Vector3 (0, force / 4.5f * Time.deltaTime, 0), ForceMode.Acceleration);
					}
				} else if (goingDown == true) {
					if (transform.position.y <= attackPosition.y) {
						StopAttack();
					} else {
						GetComponent<Rigidbody>().AddForce(new Vector3(0,-force/4.5f*Time.deltaTime,0), ForceMode.Acceleration);
					}
				} else if (goingLeft == true) {
					if (transform.position.x <= attackPosition.x) {
						StopAttack();
					} else {
						GetComponent<Rigidbody>().AddForce(new Vector3(-force*Time.deltaTime,0,0), ForceMode.Acceleration);
					}
				} else if (goingRight == true) {
					if (transform.position.x >= attackPosition.x) {
						StopAttack();
					} else {
						GetComponent<Rigidbody>().AddForce(new Vector3(force*Time.deltaTime,0,0), ForceMode.Acceleration);
					}
				}
			} else if (player.transform.position.y < GameGUI.gameGui.getWaterPositionY() - 0.5f && !attacking) {
				if (Mathf.Abs(player.transform.position.x - transform.position.x) < 4) {
					if (Mathf.Abs(player.transform.position.y - transform.position.y) < 4) {
						transform.LookAt(player.transform.position);
					}
				}
				// Player is in position to be eaten
				if ((Mathf.Abs(player.transform.position.x - transform.position.x) < farSweep) || (Mathf.Abs(player.transform.position.y - transform.position.y) < farSweep)) {
					if (Mathf.Abs(player.transform.position.x - transform.position.x) < farSweep) {
						if (Mathf.Abs(player.transform.position.y - transform.position.y) < 3) {
							if (player.transform.position.y > transform.position.y) {
								if (CanGoUp()) {
									attacking = true;
									// Stops the pending idle-cycle invoke so it cannot override
									// the attack animations.
									CancelInvoke("RotateAnimation");
									goingUp = true;
									StartAttack ();
								}
							} else {
								if (CanGoDown()) {
									attacking = true;
									CancelInvoke("RotateAnimation");
									goingDown = true;
									StartAttack();
								}
							}
						}
					} else if (Mathf.Abs(player.transform.position.y - transform.position.y) < farSweep) {
						if (Mathf.Abs (player.transform.position.x - transform.position.x) < 5) {
							if (player.transform.position.x > transform.position.x) {
								if (CanGoRight ()) {
									attacking = true;
									CancelInvoke ("RotateAnimation");
									goingRight = true;
									StartAttack ();
								}
							} else {
								if (CanGoLeft ()) {
									attacking = true;
									CancelInvoke ("RotateAnimation");
									goingLeft = true;
									StartAttack ();
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Probes a sphere 0.7 above the alligator; any collider whose tag starts with "Rock" or
	/// "Sculptable" (IndexOf == 0 is a prefix match) blocks the move. The other three CanGo methods
	/// probe the other sides the same way.
	/// </summary>
	public bool CanGoUp() {
		Vector3 spot = transform.position;
		spot.y += 0.7f;
		Collider[] allHit = Physics.OverlapSphere(spot, closeSweep);
		foreach( Collider hit in allHit ) {
			if (hit.gameObject.tag.IndexOf ("Rock") == 0 || hit.gameObject.tag.IndexOf ("Sculptable") == 0) {
				return false;
			}
		}
		return true;
	}
	
	public bool CanGoDown() {
		Vector3 spot = transform.position;
		spot.y -= 0.7f;
		Collider[] allHit = Physics.OverlapSphere(spot, closeSweep);
		foreach( Collider hit in allHit ) {
			if (hit.gameObject.tag.IndexOf ("Rock") == 0 || hit.gameObject.tag.IndexOf ("Sculptable") == 0) {
				return false;
			}
		}
		return true;
	}
	
	public bool CanGoRight() {
		Vector3 spot = transform.position;
		spot.x += 0.7f;
		Collider[] allHit = Physics.OverlapSphere(spot, closeSweep);
		foreach( Collider hit in allHit ) {
			if (hit.gameObject.tag.IndexOf ("Rock") == 0 || hit.gameObject.tag.IndexOf ("Sculptable") == 0) {
				return false;
			}
		}
		return true;
	}
	
	public bool CanGoLeft() {
		Vector3 spot = transform.position;
		spot.x -= 0.7f;
		Collider[] allHit = Physics.OverlapSphere(spot, closeSweep);
		foreach( Collider hit in allHit ) {
			if (hit.gameObject.tag.IndexOf ("Rock") == 0 || hit.gameObject.tag.IndexOf ("Sculptable") == 0) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Reached from Update on arrival, from the 4 s timeout and from collisions. It cancels the
	/// pending timeout first, and the attacking guard makes repeated calls harmless.
	/// </summary>
	public void StopAttack() {
		CancelInvoke("StopAttack");
		if (attacking == false)
			return;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		goingLeft = false;
		goingRight = false;
		goingUp = false;
		goingDown = false;
		attacking = false;
		moving = false;
		RotateAnimation();
	}
	
	/// <summary>
	/// Callers set attacking and one direction flag before calling. The target is captured once and
	/// clamped below the water line; movement begins 0.6 s later and a timeout fires at 4 s.
	/// </summary>
	public void StartAttack() {
		if (!gameObject.GetComponent<Animation>().IsPlaying("Attack_Ramp_Up_001")) {
			gameObject.GetComponent<Animation>().CrossFade("Attack_Ramp_Up_001");
			gameObject.GetComponent<Animation>()["Attack_Ramp_Up_001"].speed = 3f;
		}
		attackPosition = player.transform.position;
		if (attackPosition.y > GameGUI.gameGui.getWaterPositionY() - 0.5f)
			attackPosition.y = GameGUI.gameGui.getWaterPositionY() - 0.5f;
		Invoke("StartMoving", 0.6f);
		Invoke("StopAttack", 4f);
	}

	public void StartMoving() {
		// The attack may have been stopped during the 0.6 s wind-up.
		if (attacking == false)
			return;
		if (!gameObject.GetComponent<Animation>().IsPlaying("Attack_001")) {
			gameObject.GetComponent<Animation>().CrossFade("Attack_001");
			gameObject.GetComponent<Animation>()["Attack_001"].speed = 1.5f;
		}
		moving = true;
	}
	
	public double GetCurrentCollideTime() {
		// Seconds since the Unix epoch, as a double.
		return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}
	
	void OnCollisionEnter(Collision collisionInfo) {
		foreach( ContactPoint contact in collisionInfo.contacts ) {
			// Only an attack already moving is ended by hitting Rock, Dirt or Enemy.
			if (moving == true) {
					if (contact.otherCollider.tag == "Rock" || contact.otherCollider.tag == "Dirt" || contact.otherCollider.tag == "Enemy") {
						StopAttack();
					}
			}
			if (contact.otherCollider.tag == "Boulder") {
				BoulderDetails boulderDetails = (contact.otherCollider.gameObject.GetComponent<BoulderDetails>());
				if (boulderDetails && boulderDetails.isMoving()) {
					// The boulder must be moving and its y + 0.3 must be above the alligator's y;
					// both the boulder and the alligator are destroyed.
					if (contact.otherCollider.gameObject.transform.position.y + 0.3f > gameObject.transform.position.y) {
						boulderDetails.explodeBoulder();
						DieFromBoulder();
					}
				}
			}
		}
	}
	
	void OnTriggerStay(Collider other) {
		// The first reaction is not delayed, because lastEnemyColliderTime starts at 0.
		if ( ( lastEnemyColliderTime > 0 ) && ( ( GetCurrentCollideTime() - lastEnemyColliderTime) < 0.30f ) )
			return;
		// Only movementType 2 reacts to EnemyColliders.
		if (movementType != 2)
			return;
		if (other.tag.IndexOf("EnemyCollider") == 0) {
			lastEnemyColliderTime = GetCurrentCollideTime();
			EnemyCollider enemyCollider = (other.gameObject.GetComponent<EnemyCollider>());
			if (enemyCollider) {
				switch (enemyCollider.direction) {
				    case 0: // Left
						GoLeft();
					    break;
				    case 1: // Right
						GoRight();
					    break;
				}
			}
		}
		
	}
	
	void GoLeft() {
		goingLeft = true;
		goingRight = false;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	
	void GoRight() {
		goingLeft = false;
		goingRight = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	
	void OnParticleCollision(GameObject other) {
		switch(other.tag) {
		case "Lava":
			DieFromBoulder();
			break;
		}	
	}
	
	public void DieFromBoulder() {
		if (alligatorExplodeEffectPrefab) {
			// The explosion is placed at a fixed z of 20.7, whatever the alligator's own z.
			Instantiate(alligatorExplodeEffectPrefab, new Vector3(transform.position.x, transform.position.y, 20.7f), Quaternion.Euler(0, 0, 0));
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Clears attacking without calling StopAttack, so a pending StopAttack or StartMoving invoke
	/// returns early. While playing, it moves to the midpoint toward the player: alligator x 4 and
	/// player x 2 give x 3.
	/// </summary>
	public void EatMiko() {
		moving = false;
		attacking = false;
		if (GameGUI.gamePlaying) {
			CancelInvoke("RotateAnimation");
			transform.LookAt( player.transform.position );
			Vector3 newPosition = player.transform.position;
			newPosition.x += (transform.position.x - newPosition.x)/2;
			newPosition.y += (transform.position.y - newPosition.y)/2;
			transform.position = newPosition;
			if (!gameObject.GetComponent<Animation>().IsPlaying("Attack_002")) {
				gameObject.GetComponent<Animation>().Play("Attack_002");
				gameObject.GetComponent<Animation>()["Attack_002"].speed = 1f;
			}

		}
	}
	/// <summary>
	/// With movementType above zero, this sets moving and plays Attack_001 without rescheduling.
	/// Otherwise animOn steps 1, 2, 3, 0: steps 1 and 3 play a fidget for 3.3 s, and steps 2 and 0
	/// play the idle for a random 1.5 to 4.5 s. The cycle runs fidget 1, idle, fidget 2, idle and
	/// repeats.
	/// </summary>
	public void RotateAnimation() {
		if (movementType > 0) {
			moving = true;
			if (!gameObject.GetComponent<Animation>().IsPlaying("Attack_001")) {
				gameObject.GetComponent<Animation>().CrossFade("Attack_001");
				gameObject.GetComponent<Animation>()["Attack_001"].speed = 1.5f;
			}
		} else {
			animOn++;
			if (animOn >= 4)
				animOn = 0;
			if (animOn == 1) {
				if (!gameObject.GetComponent<Animation>().IsPlaying("Swim_Fidget_001")) {
					gameObject.GetComponent<Animation>().CrossFade("Swim_Fidget_001");
				}
				Invoke("RotateAnimation", 3.3f);
			} else if (animOn == 3) {
				if (!gameObject.GetComponent<Animation>().IsPlaying("Swim_Fidget_002")) {
					gameObject.GetComponent<Animation>().CrossFade("Swim_Fidget_002");
				}
				Invoke("RotateAnimation", 3.3f);
			} else {
				if (!gameObject.GetComponent<Animation>().IsPlaying("Swim_Idle_001")) {
					gameObject.GetComponent<Animation>().CrossFade("Swim_Idle_001");
				}
				Invoke("RotateAnimation",UnityEngine.Random.Range(1.5f, 4.5f));
			}
		}
	}
}
