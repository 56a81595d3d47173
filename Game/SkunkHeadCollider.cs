/*
 * Trigger on a skunk's head that kills the skunk when a moving boulder hits it during play. The
 * boulder must be more than half a unit above this object, so side contacts are ignored. The
 * boulder is then exploded and the linked SkunkEnemyDetails handles the death.
 */
using UnityEngine;

public class SkunkHeadCollider : MonoBehaviour
{
    public SkunkEnemyDetails skunkEnemyDetails;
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
                    if (skunkEnemyDetails) {
                        skunkEnemyDetails.DieFromBoulder();
                    }
                }
            }
        }
    }
}
