/*
 * Builds Particle Playground systems whose states come from meshes. CreateMeshParticles makes the
 * base object and sizes its Shuriken particle buffer from the mesh vertex counts. It emits and
 * reads back that many particles, then builds one state per mesh with the texture and offset at
 * the same index. Last, it runs a first update and raises the global particle count. The Add
 * overloads append one more state to an existing system, with or without a texture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class MeshParticles : PlaygroundParticlesC {
	//Basic method for instantiating meshparticles
	public static PlaygroundParticlesC CreateMeshParticles (
		Mesh[] meshes, 
		Texture2D[] textures, 
		Texture2D[] heightMap,
		string name,
		Vector3 position,
		Quaternion rotation, 
		float particleScale,
		Vector3[] offsets,
		Material material
		)
	{
		//Creates the base particle object
		PlaygroundParticlesC playgroundParticles = CreateParticleObject(name, position, rotation, particleScale, material);
		//Creates states to a new list
		playgroundParticles.states = new List<ParticleStateC>();
		
		// meshes, textures and offsets are read at the same index, so textures and offsets need at
		// least as many entries as meshes.
		int[] lengths = new int[meshes.Length];

		for (int i = 0; i < meshes.Length; i ++) {
			lengths[i] = meshes[i].vertexCount;
		}
			                		       
		// Largest's return value is used as an index into lengths, so the buffer holds as many
		// particles as that mesh has vertices.
		playgroundParticles.particleCache.particles = new ParticleSystem.Particle[lengths[PlaygroundC.Largest(lengths)]];
		playgroundParticles.shurikenParticleSystem.Emit(playgroundParticles.particleCache.particles.Length);
		// Emitting and then calling GetParticles fills the cache with the system's live particle
		// structs.
		playgroundParticles.shurikenParticleSystem.GetParticles(playgroundParticles.particleCache.particles);
		
		for(int i = 0; i < meshes.Length; i ++) {
			playgroundParticles.states.Add(new ParticleStateC());
			playgroundParticles.states[i].ConstructParticles(meshes[i], textures[i], particleScale, offsets[i], "State " + i, null);
		}

		PlaygroundC.Update(playgroundParticles);
		PlaygroundC.particlesQuantity ++;
		return playgroundParticles;
	}

	public static void Add(PlaygroundParticlesC meshParticles, Mesh mesh, float scale, Vector3 offset, string stateName, Transform stateTransform) {
		meshParticles.states.Add(new ParticleStateC());
		// The new state is last in the list, so Count-1 addresses it.
		meshParticles.states[meshParticles.states.Count-1].ConstructParticles(mesh, scale, offset, stateName, stateTransform);
	}

	public static void Add(PlaygroundParticlesC meshParticles, Mesh mesh, Texture2D texture, float scale, Vector3 offset, string stateName, Transform stateTransform) {
		meshParticles.states.Add(new ParticleStateC());
		meshParticles.states[meshParticles.states.Count-1].ConstructParticles(mesh, texture, scale, offset, stateName, stateTransform);
	}
}
