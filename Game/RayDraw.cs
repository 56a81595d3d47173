/*
 * Shows a received ray as a two-point world-space line that stays hidden until a ray message
 * arrives and is hidden again by OnRayStopSent.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class RayDraw : MonoBehaviour
{
    LineRenderer _renderer;

    public float Offset;

    void Start()
    {

        _renderer = GetComponent<LineRenderer>();
        _renderer.SetVertexCount(2);
        _renderer.useWorldSpace = true;
        _renderer.enabled = false;

    }

    void OnRaySent(RayInfo info)
    {

        _renderer.enabled = true;
        _renderer.useWorldSpace = true;

        // Both ends are pushed outward along the ray direction by Offset, which lengthens the line
        // by 2×Offset.
        _renderer.SetPosition(0, info.from - info.direction * Offset);
        _renderer.SetPosition(1, info.to + info.direction * Offset);

        Color initial = Color.white;
        // Alpha scales with the remaining range; with maxRange 10 and intensity 1, initialRange 10
        // gives 1 and finalRange 4 gives 0.4.
        initial.a = info.initialRange / info.maxRange * info.intensity;

        Color final = Color.white;
        final.a = info.finalRange / info.maxRange * info.intensity;

        _renderer.SetColors(initial, final);

    }

    void OnRayStopSent(Component emitter)
    {

        _renderer.enabled = false;

    }

}
