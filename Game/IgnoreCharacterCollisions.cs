/*
 * Stops physics collisions between this object's collider and every collider on the first
 * Player-tagged object and on the Player2 and Enemy objects found by tag when Start runs; objects
 * created later are not affected.
 */
using UnityEngine;
public class IgnoreCharacterCollisions : MonoBehaviour {
	private GameObject[] player2Objects;

	void Start () {
		player2Objects = GameObject.FindGameObjectsWithTag("Player2");
		Collider[] colliders = GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>();
		foreach (Collider c1 in colliders) {
			Physics.IgnoreCollision(c1, GetComponent<Collider>());
		}

		GameObject[] playerParts = GameObject.FindGameObjectsWithTag("Player2");
		foreach (GameObject obj in playerParts) {
			colliders = obj.GetComponents<Collider>();
			foreach (Collider c2 in colliders) {
				Physics.IgnoreCollision(c2, GetComponent<Collider>());
			}
		}

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject obj in enemies) {
			colliders = obj.GetComponents<Collider>();
			foreach (Collider c2 in colliders) {
				Physics.IgnoreCollision(c2, GetComponent<Collider>());
			}
		}

		// Uses the array cached at the top of Start and skips objects that are inactive themselves
		// or through a parent.
		foreach (GameObject obj in player2Objects) {
			if (obj.activeSelf && obj.activeInHierarchy) {
				colliders = obj.GetComponents<Collider>();
				foreach (Collider c2 in colliders) {
					Physics.IgnoreCollision(c2, GetComponent<Collider>());
				}
			}
		}
	}
	
	void Update () {

		
	}
}
