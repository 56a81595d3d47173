using UnityEngine;

/// <summary>
/// Shared particle tools and the count of particle objects made.
/// </summary>
public class PlaygroundC
{
	public static int particlesQuantity;

	/// <summary>
	/// The index of the largest value (the first one on a tie).
	/// </summary>
	public static int Largest(int[] values)
	{
		int largest = 0;
		for (int i = 1; i < values.Length; i++)
		{
			if (values[i] > values[largest])
			{
				largest = i;
			}
		}
		return largest;
	}

	/// <summary>
	/// Puts the cached particles on the active state's points and colours and hands them to the
	/// particle system. A state with fewer points than particles repeats its points.
	/// </summary>
	public static void Update(PlaygroundParticlesC playgroundParticles)
	{
		ParticleStateC state = playgroundParticles.states[playgroundParticles.activeState];
		ParticleSystem.Particle[] particles = playgroundParticles.particleCache.particles;
		for (int i = 0; i < particles.Length; i++)
		{
			int p = i % state.position.Length;
			particles[i].position = state.stateTransform ? state.stateTransform.TransformPoint(state.position[p]) : state.position[p];
			particles[i].startColor = state.color[p];
			particles[i].startSize = playgroundParticles.particleScale;
		}
		playgroundParticles.shurikenParticleSystem.SetParticles(particles, particles.Length);
	}
}
