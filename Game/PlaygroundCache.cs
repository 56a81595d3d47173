/*
 * Stores particle data for a playground system as parallel arrays. These cover size, lifetime
 * timing, emission and rebirth flags, velocities, target and previous positions, rotation, parents
 * and colours. Further flags and ids record which property changed a particle. Every field is
 * NonSerialized, so none of it is saved with the object. Clone builds a copy in which every array
 * is replaced by its own duplicate.
 */
using System;
using UnityEngine;

public class PlaygroundCache {
	//Particle properties
	[NonSerialized]
	public float[] size, life, birth, birthDelay, death;
	[NonSerialized]
	public bool[] emission;
	[NonSerialized]
	public bool[] rebirth;
	[NonSerialized]
	public float[] lifetimeOffset;
	[NonSerialized]
	public Vector3[] velocity;
	[NonSerialized]
	public Vector3[] initialVelocity, initialLocalVelocity;
	[NonSerialized]
	public Vector3[] targetPosition, previousTargetPosition, previousParticlePosition, scatterPosition;
	[NonSerialized]
	public float[] initialRotation;
	[NonSerialized]
	public float[] rotationSpeed;
	[NonSerialized]
	public Transform[] parent;
	
	//Particle colors
	[NonSerialized]
	public Color32[] color;
	
	//PlaygroundProperty cache
	[NonSerialized]
	public bool[] changedByProperty;
	[NonSerialized]
	public bool[] changedByPropertyColor, changedByPropertyColorLerp, changedByPropertyColorKeepAlpha, changedByPropertySize, changedByPropertyTarget, changedByPropertyDeath;
	[NonSerialized]
	public int[] propertyTarget;
	[NonSerialized]
	public int[] propertyId;
	[NonSerialized]
	public int[] propertyColorId;

	/// <summary>
	/// Each array must be non-null, or the Clone call on it throws a NullReferenceException.
	/// Array.Clone copies elements one level deep, so value types such as floats, bools, ints and
	/// vectors become independent copies.
	/// </summary>
	public PlaygroundCache Clone () {
		PlaygroundCache c = new PlaygroundCache();
		
		c.size = size.Clone() as float[];
		c.life = life.Clone() as float[];
		c.birth = birth.Clone() as float[];
		c.birthDelay = birthDelay.Clone() as float[];
		c.death = death.Clone() as float[];
		c.emission = emission.Clone() as bool[];
		c.rebirth = rebirth.Clone() as bool[];
		c.lifetimeOffset = lifetimeOffset.Clone() as float[];
		c.velocity = velocity.Clone() as Vector3[];
		c.initialVelocity = initialVelocity.Clone() as Vector3[];
		c.initialLocalVelocity = initialLocalVelocity.Clone() as Vector3[];
		c.targetPosition = targetPosition.Clone() as Vector3[];
		c.previousTargetPosition = previousTargetPosition.Clone() as Vector3[];
		c.previousParticlePosition = previousParticlePosition.Clone() as Vector3[];		
		c.scatterPosition = scatterPosition.Clone() as Vector3[];
		c.initialRotation = initialRotation.Clone() as float[];
		c.rotationSpeed = rotationSpeed.Clone() as float[];
		// Only the array is duplicated, so the cloned parent entries still refer to the same
		// Transform objects as the original.
		c.parent = parent.Clone() as Transform[];
		// Color32 is a struct, so the colours are copied by value.
		c.color = color.Clone() as Color32[];		
		c.changedByProperty = changedByProperty.Clone() as bool[];
		c.changedByPropertyColor = changedByPropertyColor.Clone() as bool[];
		c.changedByPropertyColorLerp = changedByPropertyColorLerp.Clone() as bool[];
		c.changedByPropertyColorKeepAlpha = changedByPropertyColorKeepAlpha.Clone() as bool[];
		c.changedByPropertySize = changedByPropertySize.Clone() as bool[];
		c.changedByPropertyTarget = changedByPropertyTarget.Clone() as bool[];
		c.changedByPropertyDeath = changedByPropertyDeath.Clone() as bool[];
		c.propertyTarget = propertyTarget.Clone() as int[];
		c.propertyId = propertyId.Clone() as int[];
		c.propertyColorId = propertyColorId.Clone() as int[];

		return c;
	}
}
