using System.Collections.Generic;
using UnityEngine;

namespace StickyStickStuckPackage
{
    /// <summary>
    /// Sticks each body it touches to this one with a FixedJoint; CleanUp lets them all go.
    /// </summary>
    public class StickyStickStuck : MonoBehaviour
    {
        private List<FixedJoint> joints = new List<FixedJoint>();

        private void OnCollisionEnter(Collision collision)
        {
            // Collision messages reach a disabled script too, and it sticks all the same: PlayerMove
            // disables it on a drop and its next grab doesn't enable it again.
            Rigidbody other = collision.rigidbody;
            if (other == null || joints.Exists(j => j.connectedBody == other))
            {
                return;
            }
            FixedJoint joint = gameObject.AddComponent<FixedJoint>();
            joint.connectedBody = other;
            joints.Add(joint);
        }

        public bool IsCarryingItems()
        {
            return joints.Count > 0;
        }

        public void CleanUp()
        {
            foreach (FixedJoint joint in joints)
            {
                Destroy(joint);
            }
            joints.Clear();
        }
    }
}
