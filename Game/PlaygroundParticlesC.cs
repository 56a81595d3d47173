/*
 * Builds a particle object at runtime: a new GameObject gets this component and a ParticleSystem
 * whose renderer takes the given material. PlaygroundC.Update later reads states[activeState],
 * particleCache.particles and particleScale from it to place the particles.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A particle object: a Shuriken system whose particles (held in particleCache) take the shape of
/// one of its states.
/// </summary>
public class PlaygroundParticlesC : MonoBehaviour
{
	public List<ParticleStateC> states = new List<ParticleStateC>();
	/// <summary>
	/// Indexes states directly in PlaygroundC.Update, so it must stay below states.Count.
	/// </summary>
	public int activeState;
	public float particleScale = 1f;
	public ParticleSystem shurikenParticleSystem;
	public ParticleCache particleCache = new ParticleCache();

	public static PlaygroundParticlesC CreateParticleObject(string name, Vector3 position, Quaternion rotation, float particleScale, Material material)
	{
		GameObject particleObject = new GameObject(name);
		particleObject.transform.position = position;
		particleObject.transform.rotation = rotation;
		PlaygroundParticlesC playgroundParticles = particleObject.AddComponent<PlaygroundParticlesC>();
		playgroundParticles.particleScale = particleScale;
		playgroundParticles.shurikenParticleSystem = particleObject.AddComponent<ParticleSystem>();
		playgroundParticles.shurikenParticleSystem.GetComponent<ParticleSystemRenderer>().material = material;
		return playgroundParticles;
	}
}
