using System;
using UnityEngine;

/// <summary>
/// Holds the Shuriken particle array. It is NonSerialized, so it starts null after load.
/// </summary>
public class ParticleCache {
	/**
	 * Shuriken particle system
	 */
	
	//Particle array
	[NonSerialized]
	public ParticleSystem.Particle[] particles;
}
