/*
 * Trigger on a rat's head that kills the rat when a moving boulder comes down on it during play.
 * The boulder must be more than half a unit above this object, which filters out side contacts.
 * The boulder is then exploded and the linked RatEnemyDetails destroys the rat.
 */
using UnityEngine;

public class RatHeadCollider : MonoBehaviour
{
    public RatEnemyDetails ratEnemyDetails;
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
        if (!GameGUI.gamePlaying) {
            return;
        }
        if (other.tag == "Boulder") {
            BoulderDetails bd = other.gameObject.GetComponent<BoulderDetails>();
            if (bd && bd.isMoving()) {
                Vector3 boulderPos = other.gameObject.transform.position;
                if (boulderPos.y - 0.5f > gameObject.transform.position.y) {
                    bd.explodeBoulder();
                    if (ratEnemyDetails) {
                        ratEnemyDetails.DieFromBoulder();
                    }
                }
            }
        }
    }
}
