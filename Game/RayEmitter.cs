/*
 * Emits a ray from this object every frame along its forward axis and draws an editor gizmo for
 * it.
 */
using UnityEngine;

public class RayEmitter : MonoBehaviour
{
        public float range = 10;
        public float intensity = 1;

        void Update ()
        {

                // range fills both range slots, the ones RayFollow fills with the remaining and
                // the maximum range, so the ray starts at full strength.
                RayInfo.Emit(transform.position, transform.forward, range, range, intensity, transform);
        }
        void OnDisable ()
        {
                // Tells a RayDraw on this object to hide its line.
                SendMessage("OnRayStopSent",this, SendMessageOptions.DontRequireReceiver);
        }
        void OnDrawGizmos()
        {
                Color color = Gizmos.color;
                
                Gizmos.color = Color.yellow;
                Gizmos.DrawRay (transform.position, transform.forward * 4);

                Gizmos.DrawWireSphere(transform.position, .5f);
                
                Gizmos.color = color;
        
        }
}
