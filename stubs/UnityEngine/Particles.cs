// Stand-in of the Unity engine: ParticleSystem holds its particles and play state (nothing simulates them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Adding one brings its renderer, as in Unity.
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float startSize;
			public Color32 startColor;
		}

		List<Particle> particles = new List<Particle>();
		bool playing = true, paused;

		public bool isPlaying => playing && !paused;

		ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.paused = false; } }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = false; }
		public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.paused = true; }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				particles.Add(new Particle { position = transform.position, startSize = 1, startColor = Color.white });
		}
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size) => this.particles = new List<Particle>(particles[..Math.Min(size, particles.Length)]);
	}

	public class ParticleSystemRenderer : Renderer { }
}
