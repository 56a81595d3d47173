/*
 * Drives a patrolling enemy that walks along x by applying per-frame impulses to its Rigidbody. It
 * reverses when a short sweep meets a boulder, gun or another rat, or when it sits in a trigger
 * tagged as an enemy collider. Its eye objects are shown at night and hidden by day, and nightSet
 * makes the switch happen only when GameGUI.isNight flips. KillMiko stops it, turns it toward the
 * player and plays an attack, then DieFromPunch launches the player 0.8 s later. DieFromBoulder
 * spawns an explosion and destroys the rat.
 */
using UnityEngine;
using System;

public class RatEnemyDetails : MonoBehaviour
{
    public float force = 10.0f;
    /// <summary>
    /// farSweep decides the first direction, and closeSweep is the shorter distance at which an
    /// obstacle turns it around.
    /// </summary>
    private float farSweep = 0.7f;
    private float closeSweep = 0.4f;
    public GameObject rightEye;
    public GameObject leftEye;
    public GameObject ratExplodeEffectPrefab;
    private bool goingLeft;
    private bool goingRight;
    private bool moving = true;
    /// <summary>
    /// Seconds since the Unix epoch of the last enemy-collider reaction; 0 means none has happened
    /// yet.
    /// </summary>
    private double lastEnemyColliderTime;
    private bool nightSet;
    private GameObject player;

    // Use this for initialization
    void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        if (GameGUI.isNight) {
            if (rightEye)
                rightEye.SetActive(true);
            if (leftEye)
                leftEye.SetActive(true);
            nightSet = true;
        }
        else {
            if (rightEye)
                rightEye.SetActive(false);
            if (leftEye)
                leftEye.SetActive(false);
            nightSet = false;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Once KillMiko clears moving, eye toggling, turning and impulses all stop.
        if (!moving)
            return;

        if (GameGUI.isNight && !nightSet) {
            if (rightEye)
                rightEye.SetActive(true);
            if (leftEye)
                leftEye.SetActive(true);
            nightSet = true;
        }
        else if (!GameGUI.isNight && nightSet) {
            if (rightEye)
                rightEye.SetActive(false);
            if (leftEye)
                leftEye.SetActive(false);
            nightSet = false;
        }

        RaycastHit hit;

        // With no direction yet, it goes left if left is clear within farSweep, otherwise right if
        // right is clear, and left when both are blocked.
        if (goingLeft == false && goingRight == false) {
            if (!this.GetComponent<Rigidbody>().SweepTest(Vector3.left, out hit, farSweep)) {
                GoLeft();
            }
            else if (!this.GetComponent<Rigidbody>().SweepTest(Vector3.right, out hit, farSweep)) {
                GoRight();
            }
            else
                GoLeft();
        }
        else if (goingLeft) {
            if (this.GetComponent<Rigidbody>().SweepTest(Vector3.left, out hit, closeSweep)) {			
                // Only these obstacles turn the rat, matched by tag or by a name containing
                // RatEnemy; other hits within closeSweep leave it pushing forward.
                if (hit.collider.tag == "Boulder" || hit.collider.tag == "Gun" || hit.collider.name.IndexOf("RatEnemy") > -1) {
                    GoRight();
                }
            }
            // The impulse is scaled by frame time: with force 10 and a 60 fps frame of about
            // 0.0167 s, each push is about 0.17 along -x.
            this.GetComponent<Rigidbody>().AddForce(new Vector3(-force*Time.deltaTime, 0.0f, 0.0f), ForceMode.Impulse);
        }
        else if (goingRight) {
            if (this.GetComponent<Rigidbody>().SweepTest(Vector3.right, out hit, closeSweep)) {			
                if (hit.collider.tag == "Boulder" || hit.collider.tag == "Gun" || hit.collider.name.IndexOf("RatEnemy") > -1) {
                    GoLeft();
                }
            }
            this.GetComponent<Rigidbody>().AddForce(new Vector3(force*Time.deltaTime, 0.0f, 0.0f), ForceMode.Impulse);
        }
    }

    public double GetCurrentCollideTime() {
        // Returns wall-clock UTC seconds, used only to space out trigger reactions.
        return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    void OnTriggerStay(Collider other)
    {
        // Ignores triggers within 0.3 s of the last handled one, so staying inside one trigger
        // does not flip direction on every physics step.
        if (lastEnemyColliderTime > 0 && (GetCurrentCollideTime()-lastEnemyColliderTime) < 0.30f)
            return;
        // IndexOf equal to 0 means the tag starts with EnemyCollider. Direction 0 sends the rat
        // left and 1 sends it right; other values leave its direction alone, though the timestamp
        // is still refreshed.
        if (other.tag.IndexOf("EnemyCollider") == 0) {
            lastEnemyColliderTime = GetCurrentCollideTime();
            EnemyCollider enemyCollider = other.gameObject.GetComponent<EnemyCollider>();
            if (enemyCollider) {
                if (enemyCollider.direction == 0) {
                    GoLeft();
                }
                else if (enemyCollider.direction == 1) {
                    GoRight();
                }

            }
        }
    }

    public void KillMiko() {
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
        moving = false;
        if (GameGUI.gamePlaying) {
            Vector3 mikoPos = player.transform.position;
            // Faces the player: y rotation 240 when the player is to the rat's left, 100
            // otherwise.
            if (mikoPos.x < gameObject.transform.position.x) {
                transform.rotation = Quaternion.Euler(0, 240, 0);
            }
            else {
                transform.rotation = Quaternion.Euler(0, 100, 0);
            }
            player.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            if (!gameObject.GetComponent<Animation>().IsPlaying("Anim_Attack_001")) {
                gameObject.GetComponent<Animation>().Play("Anim_Attack_001");
                gameObject.GetComponent<Animation>()["Anim_Attack_001"].speed = 2;
            }
            // Runs only while the game is playing; otherwise the rat just stops. The punch lands
            // 0.8 s after the attack starts at double speed.
            Invoke("DieFromPunch", 0.8f);
        }
    }

    private void DieFromPunch() {
        // Makes the player a simulated falling body again, then applies a mass-independent
        // velocity change of 13 away from the rat and 7 upward.
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.GetComponent<Rigidbody>().useGravity = true;
        Vector3 mikoPos = player.transform.position;
        if (mikoPos.x < gameObject.transform.position.x) {
            player.GetComponent<Rigidbody>().AddForce(-13.0f, 7.0f, 0.0f, ForceMode.VelocityChange);
        }
        else {
            player.GetComponent<Rigidbody>().AddForce(13.0f, 7.0f, 0.0f, ForceMode.VelocityChange);
        }
    }

    private void GoLeft() {
        goingLeft = true;
        goingRight = false;
        // Zeroing velocity on each turn drops the old momentum, so impulses in the new direction
        // do not first have to cancel it.
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
    }

    private void GoRight() {
        goingLeft = false;
        goingRight = true;
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
    }

    void OnParticleCollision( GameObject other ) {
        switch (other.tag) {
        // Only particles from objects tagged Lava kill the rat.
        case "Lava":
            DieFromBoulder();
            break;
        }
    }

    public void DieFromBoulder() {
        if (ratExplodeEffectPrefab) {
            // The effect uses the rat's x and y but a fixed depth of z 20.7.
            Instantiate(ratExplodeEffectPrefab, new Vector3(transform.position.x, 
                                                            transform.position.y, 
                                                            20.7f), 
                Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        Destroy(gameObject);
    }
}
