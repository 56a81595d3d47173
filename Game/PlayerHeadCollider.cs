using UnityEngine;

// PlayerBody has child PlayerHead that has this scripting (Collider of type Isaccable set in Editory)

public class PlayerHeadCollider : MonoBehaviour {

    public PlayerMove playerMove;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Kills the player only while the game is playing, when a moving boulder touches the head from
    /// above.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
    //player has die
        if (GameGUI.gamePlaying)
        {
            if (other.tag == "Boulder")
            {
                // has boulder started to move?
                BoulderDetails boulderDetails = other.gameObject.GetComponent<BoulderDetails>();

                if (boulderDetails)
                {
                    if (boulderDetails.isMoving())
                    {
                        // check if the boulder was over the head
                        Vector3 boulderPosition = other.gameObject.transform.position;

                        // The boulder centre must be more than 0.5 units above the player's
                        // position, so side contact or contact from below is ignored.
                        if (playerMove && boulderPosition.y - 0.5f > playerMove.gameObject.transform.position.y)
                        {
                            // the boulder explodes
                            boulderDetails.explodeBoulder();

                            // the player animation is reset to stand and gameOver if lives are zero
                            playerMove.DieFromBoulder();
                        }
                    }

                }
            }
        }
    }

}
