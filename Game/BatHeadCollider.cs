using UnityEngine;

public class BatHeadCollider : MonoBehaviour
{
	public BatEnemyDetails batEnemyDetails;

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
			
			if (boulderDetails && boulderDetails.isMoving())
			{
				Vector3 boulderPos = other.gameObject.transform.position;
				// A hit counts only when the boulder centre is more than 0.5 above the head. For
				// example, head 2.0 needs the boulder above 2.5.
				if (boulderPos.y - 0.5f > gameObject.transform.position.y)
				{
					boulderDetails.explodeBoulder();
					if (batEnemyDetails)
					{
						batEnemyDetails.DieFromBoulder();
					}
				}
			}
		}
	}
}
