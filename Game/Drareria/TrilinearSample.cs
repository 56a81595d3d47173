using UnityEngine;

namespace Drareria
{
    /// <summary>
    /// Trilinear sampling of a [x][y][z] grid of values. The grid repeats beyond its size, so any position can be sampled.
    /// </summary>
    public static class TrilinearSample
    {
        // The eight samples around the position are blended by its fractions, e.g. (0.5, 0, 0) gives the mean of [0][0][0] and [1][0][0].
        public static float Sample(float[][][] data, Vector3 position)
        {
            int x0 = Mathf.FloorToInt(position.x), y0 = Mathf.FloorToInt(position.y), z0 = Mathf.FloorToInt(position.z);
            float fx = position.x - x0, fy = position.y - y0, fz = position.z - z0;
            int sx = data.Length, sy = data[0].Length, sz = data[0][0].Length;
            int x1 = Wrap(x0 + 1, sx), y1 = Wrap(y0 + 1, sy), z1 = Wrap(z0 + 1, sz);
            x0 = Wrap(x0, sx);
            y0 = Wrap(y0, sy);
            z0 = Wrap(z0, sz);
            float c00 = Lerp(data[x0][y0][z0], data[x1][y0][z0], fx);
            float c10 = Lerp(data[x0][y1][z0], data[x1][y1][z0], fx);
            float c01 = Lerp(data[x0][y0][z1], data[x1][y0][z1], fx);
            float c11 = Lerp(data[x0][y1][z1], data[x1][y1][z1], fx);
            return Lerp(Lerp(c00, c10, fy), Lerp(c01, c11, fy), fz);
        }

        public static int Wrap(int i, int size)
        {
            i %= size;
            return i < 0 ? i + size : i;
        }

        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
