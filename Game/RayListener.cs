/*
 * Turns OnRay calls, which must come each frame, into edge events: OnRayEnter on the first frame
 * with a ray and OnRayExit on the first frame without one.
 */
using UnityEngine;

public class RayListener : MonoBehaviour
{

    bool _received;

    bool received;

    RayInfo _ray;

    void OnRay(RayInfo ray)
    {

        _ray = ray;
        received = true;

    }

    void LateUpdate()
    {

        // Compares this frame with the last one; on exit, _ray is still the last ray received.
        if (_received != received)
        {

            SendMessage(received ? "OnRayEnter" : "OnRayExit",_ray, SendMessageOptions.DontRequireReceiver);

        }

        _received = received;

        received = false;
    }
}
