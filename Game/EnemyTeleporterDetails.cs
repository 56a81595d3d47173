/*
 * Moves enemies that stay in this trigger to transportTo, but only after a random cooldown and
 * only when no enemy already occupies the destination.
 */
using UnityEngine;

public class EnemyTeleporterDetails : MonoBehaviour {
	
	public Vector3 transportTo;
	
	private float enemyTransportTimer = 0.0f;
	public float minimumTime = 0.4f;
	public float maximumTime = 2.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The timer keeps falling below zero, which simply leaves the teleporter ready.
		enemyTransportTimer -= Time.deltaTime;
	}
	
	void OnTriggerStay(Collider other) {
		if(other.tag == "Enemy" && enemyTransportTimer <= 0 && !hasEnemyInSpace()) {
			// The next move waits a random 0.4 to 2.0 s with the default limits.
			enemyTransportTimer = Random.Range(minimumTime, maximumTime);
			other.gameObject.transform.position = transportTo;
		}
	}
	
	private bool hasEnemyInSpace() {
		Collider[] hitColliders = Physics.OverlapSphere(transportTo, 0.3f);
		foreach (Collider c in hitColliders) {
			// Any tag beginning with "Enemy" within 0.3 units of the destination blocks the move.
			if(c.gameObject.tag.IndexOf("Enemy") == 0)
				return true;
		}
		return false;
	}
}
