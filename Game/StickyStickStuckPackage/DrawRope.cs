/*
 * Draws a line through the world positions of the objects in points, in array order. Start creates
 * the renderer once, and Update moves each vertex to its point every frame.
 */
using UnityEngine;

namespace StickyStickStuckPackage
{
    public class DrawRope : MonoBehaviour
    {
        public GameObject[] points;
        public Material material;
        private LineRenderer line;
        public float StartSize = 0.1f;
        public float EndSize = 0.1f;

        private void Start()
        {
            CreateLine();
        }

        private void Update()
        {
            RenderRope();
        }

        private void RenderRope()
        {
            // Null until Start has run CreateLine.
            if (line != null)
            {
                int count = 0;
                foreach (GameObject point in points)
                {
                    line.SetPosition(count, point.transform.position);
                    count++;
                }
            }
        }

        private void CreateLine()
        {
            if (line == null)
            {
                line = points[0].AddComponent<LineRenderer>();
                // The vertex count is fixed here from points.Length, so RenderRope expects the
                // array to keep that length.
                line.SetVertexCount(points.Length);
                // The width tapers from StartSize at the first point to EndSize at the last.
                line.SetWidth(StartSize, EndSize);

                if (material != null)
                {
                    line.material = material;
                }
            }
        }
    }
}
