using UnityEngine;

namespace Drareria
{
    /// <summary>
    /// Seeded 3D value noise: a repeating lattice of NoiseSize random values in [-1, 1], read at lattice points or
    /// trilinearly between them. The lattices come one after another from a stream seeded with RandomSeed, so the same
    /// seed gives the same noises in the same order.
    /// </summary>
    [System.Serializable]
    public class Noise3D
    {
        public static Triplet NoiseSize = Triplet.one * 32;
        public static int RandomSeed = 0;
        static System.Random stream;

        float[][][] values;

        /// <summary>
        /// Drops the stream, so the next NewNoise3D starts again from RandomSeed (and the current NoiseSize).
        /// </summary>
        public static void clear()
        {
            stream = null;
        }

        public static Noise3D NewNoise3D()
        {
            if (stream == null)
            {
                stream = new System.Random(RandomSeed);
            }
            Noise3D noise = new Noise3D();
            noise.values = new float[NoiseSize.x][][];
            for (int x = 0; x < NoiseSize.x; x++)
            {
                noise.values[x] = new float[NoiseSize.y][];
                for (int y = 0; y < NoiseSize.y; y++)
                {
                    noise.values[x][y] = new float[NoiseSize.z];
                    for (int z = 0; z < NoiseSize.z; z++)
                    {
                        noise.values[x][y][z] = (float)(stream.NextDouble() * 2.0 - 1.0);
                    }
                }
            }
            return noise;
        }

        // The value at a lattice point; points outside the lattice wrap around.
        public float SampleNoise(int x, int y, int z)
        {
            return values[Drareria.TrilinearSample.Wrap(x, values.Length)][Drareria.TrilinearSample.Wrap(y, values[0].Length)][Drareria.TrilinearSample.Wrap(z, values[0][0].Length)];
        }

        public float TrilinearSample(Vector3 position)
        {
            return Drareria.TrilinearSample.Sample(values, position);
        }
    }
}
