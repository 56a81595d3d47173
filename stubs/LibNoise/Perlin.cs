// Stand-in of LibNoise.Unity: seeded multi-octave gradient noise for DrareriaDensity, in about [-1, 1].
using System;

namespace LibNoise.Unity
{
	public enum QualityMode { Low, Medium, High }
}

namespace LibNoise.Unity.Operator
{
}

namespace LibNoise.Unity.Generator
{
	public class Perlin
	{
		private double frequency, lacunarity, persistence;
		private int octaves, seed;
		private QualityMode quality;

		public Perlin(double frequency, double lacunarity, double persistence, int octaves, int seed, QualityMode quality)
		{
			this.frequency = frequency;
			this.lacunarity = lacunarity;
			this.persistence = persistence;
			this.octaves = octaves;
			this.seed = seed;
			this.quality = quality;
		}

		// Octaves add at falling amplitude; the sum is divided by the amplitudes so it stays in range.
		public double GetValue(double x, double y, double z)
		{
			double sum = 0, amp = 1, total = 0, f = frequency;
			for (int o = 0; o < octaves; o++)
			{
				sum += Gradient(x * f, y * f, z * f, seed + o) * amp;
				total += amp;
				amp *= persistence;
				f *= lacunarity;
			}
			return total > 0 ? sum / total : 0;
		}

		// One octave: each lattice corner holds a hashed unit gradient; the corners' dot products with
		// the offset are blended by the quality's curve. Scaled so it reaches about +-1.
		private double Gradient(double x, double y, double z, int s)
		{
			int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y), iz = (int)Math.Floor(z);
			double fx = x - ix, fy = y - iy, fz = z - iz;
			double u = Curve(fx), v = Curve(fy), w = Curve(fz);
			Span<double> c = stackalloc double[8];
			for (int i = 0; i < 8; i++)
			{
				int dx = i & 1, dy = (i >> 1) & 1, dz = i >> 2;
				uint h = Hash(ix + dx, iy + dy, iz + dz, s);
				double gz = (h & 0xffff) / 32767.5 - 1, a = (h >> 16) / 65536.0 * 2 * Math.PI, r = Math.Sqrt(1 - gz * gz);
				c[i] = r * Math.Cos(a) * (fx - dx) + r * Math.Sin(a) * (fy - dy) + gz * (fz - dz);
			}
			double x0 = Lerp(Lerp(c[0], c[1], u), Lerp(c[2], c[3], u), v);
			double x1 = Lerp(Lerp(c[4], c[5], u), Lerp(c[6], c[7], u), v);
			return Lerp(x0, x1, w) / 0.866;
		}

		private double Curve(double t)
		{
			if (quality == QualityMode.Low)
			{
				return t;
			}
			if (quality == QualityMode.Medium)
			{
				return t * t * (3 - 2 * t);
			}
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		private static double Lerp(double a, double b, double t)
		{
			return a + (b - a) * t;
		}

		private static uint Hash(int x, int y, int z, int s)
		{
			uint h = (uint)(x * 73856093 ^ y * 19349663 ^ z * 83492791 ^ s * 1000003);
			h ^= h >> 16;
			h *= 0x7feb352d;
			h ^= h >> 15;
			h *= 0x846ca68b;
			h ^= h >> 16;
			return h;
		}
	}
}
