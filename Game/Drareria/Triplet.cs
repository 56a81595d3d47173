using UnityEngine;

namespace Drareria
{
    /// <summary>
    /// A whole-number size or position on the three axes, such as the sample counts of a density map.
    /// </summary>
    [System.Serializable]
    public class Triplet
    {
        public int x, y, z;

        public Triplet(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // Each component is rounded, e.g. (20.9, 21, 21) gives (21, 21, 21).
        public Triplet(Vector3 v) : this(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z))
        {
        }

        public static Triplet one { get { return new Triplet(1, 1, 1); } }

        public static Triplet operator *(Triplet t, int s)
        {
            return new Triplet(t.x * s, t.y * s, t.z * s);
        }
    }
}
