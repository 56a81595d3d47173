using UnityEngine;
/// <summary>
/// Only this object's first Collider is exempted from the player, every Player2-tagged object and
/// every enemy. Tags are searched once, so objects spawned later still collide with it.
/// </summary>
public class IgnoreCharacterCollisions : MonoBehaviour {
	private GameObject[] player2Objects;

	void Start () {
		player2Objects = GameObject.FindGameObjectsWithTag("Player2");
		Collider[] playerCs = GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>();
		foreach (Collider c1 in playerCs) {
			Physics.IgnoreCollision(c1, GetComponent<Collider>());
		}

		GameObject[] _p2Os = GameObject.FindGameObjectsWithTag("Player2");
		foreach (GameObject obj in _p2Os) {
			playerCs = obj.GetComponents<Collider>();
			foreach (Collider c2 in playerCs) {
				Physics.IgnoreCollision(c2, GetComponent<Collider>());
			}
		}

		GameObject[] _Os = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject obj in _Os) {
			playerCs = obj.GetComponents<Collider>();
			foreach (Collider c2 in playerCs) {
				Physics.IgnoreCollision(c2, GetComponent<Collider>());
			}
		}

		foreach (GameObject obj in player2Objects) {
			if (obj.activeSelf && obj.activeInHierarchy) {
				playerCs = obj.GetComponents<Collider>();
				foreach (Collider c2 in playerCs) {
					Physics.IgnoreCollision(c2, GetComponent<Collider>());
				}
			}
		}
	}
	
	void Update () {

		
	}
}
