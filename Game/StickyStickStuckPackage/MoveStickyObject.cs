/*
 * Turns player input into forces on this object's Rigidbody in every physics step.
 */
using UnityEngine;

namespace StickyStickStuckPackage
{
    public class MoveStickyObject : MonoBehaviour
    {
        public float movementForce = 3f;
        public float jumpforce = 100f;

        private void Start()
        {

        }

        private void Update()
        {

        }

        private void FixedUpdate()
        {
            // Each axis reads from -1 to 1, so with movementForce 3 a half-tilted stick gives an
            // impulse of 1.5 in that step.
            float moveHorizontal = movementForce * Input.GetAxis("Horizontal");
            float moveVertical = movementForce * Input.GetAxis("Vertical");

            if (moveHorizontal != 0)
            {
                // Horizontal input pushes along world X.
                transform.GetComponent<Rigidbody>().AddForce(new Vector3(moveHorizontal, 0, 0), ForceMode.Impulse);
            }

            if (moveVertical != 0)
            {
                // Vertical input pushes along world Z, not Y.
                transform.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, moveVertical), ForceMode.Impulse);
            }

            if (Input.GetButton("Jump"))
            {
                // Unlike movement, this uses the default force mode and is applied in every step
                // while the button is held.
                GetComponent<Rigidbody>().AddForce(Vector3.up * jumpforce);
            }
        }
    }
}
