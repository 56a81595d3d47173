using UnityEngine;

public class AlligatorHeadCollider : MonoBehaviour
{
	public AlligatorEnemyDetails alligatorEnemyDetails;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		// don't do anything if the player isn't playing
		if (!GameGUI.gamePlaying)
		{
			return;
		}

		if (other.tag == "Boulder")
		{
			BoulderDetails boulderDetails = other.gameObject.GetComponent<BoulderDetails>();
			
			// Resting boulders are ignored; only a moving one kills.
			if (boulderDetails && boulderDetails.isMoving())
			{
				Vector3 boulderPos = other.gameObject.transform.position;
				// A hit counts when the boulder is no more than 0.3 below the head. For example,
				// head 2.0 and boulder 1.8 kills.
				if (boulderPos.y + 0.3f > gameObject.transform.position.y)
				{
					boulderDetails.explodeBoulder();
					if (alligatorEnemyDetails)
					{
						alligatorEnemyDetails.DieFromBoulder();
					}
				}
			}
		}
	}
}
