/*
 * Fires an arrow on a button press. Update records the press, and the next physics step plays the
 * parent's Animation. It then spawns an arrow clone, pushes each of its Rigidbodies forward, and
 * schedules the clone's removal.
 */
using UnityEngine;

namespace StickyStickStuckPackage
{
    public class ShootBow : MonoBehaviour
    {
        public GameObject arrow;
        public string inputControl = "Jump";
        public float bulletPower = 1000;
        public float arrowLife = 30;
        private bool fire;

        private void Start()
        {
        }

        private void Update()
        {
            // A press is seen only in its frame, so it is kept for the next physics step.
            fire |= Input.GetButtonDown(inputControl);
        }

        private void FixedUpdate()
        {
            if (fire)
            {
                // Cleared before the check, so a press made while the animation is still playing
                // is dropped and not queued.
                fire = false;
                Animation anim = transform.parent.GetComponent<Animation>();
                // The playing animation acts as a cooldown between shots.
                if (!anim.isPlaying)
                {
                    anim.Play();
                    GameObject arrowClone = Instantiate(arrow, transform.position, transform.rotation) as GameObject;
                    Rigidbody[] bodies = arrowClone.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody body in bodies)
                    {
                        // Each child body gets the full bulletPower, so three bodies each receive
                        // 1000.
                        body.GetComponent<Rigidbody>().AddForce(transform.forward * bulletPower);
                    }
                    // The clone is removed after arrowLife seconds, whether or not it has hit
                    // anything.
                    Destroy(arrowClone, arrowLife);
                }
            }
        }
    }
}
