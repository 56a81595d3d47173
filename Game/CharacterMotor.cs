using UnityEngine;

/// <summary>
/// Moves a Rigidbody: pushes it toward a point, slows and caps its speed, and turns it to face
/// where it goes. ignoreY leaves the vertical part out.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CharacterMotor : MonoBehaviour
{
	private Rigidbody body;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Speeds the body up toward destination by acceleration per second while it is farther away
	/// than stopDistance.
	/// </summary>
	public void MoveTo(Vector3 destination, float acceleration, float stopDistance, bool ignoreY)
	{
		Vector3 toDestination = destination - transform.position;
		if (ignoreY)
		{
			toDestination.y = 0f;
		}
		if (toDestination.magnitude > stopDistance)
		{
			body.velocity += toDestination.normalized * acceleration * Time.deltaTime;
		}
	}

	/// <summary>
	/// Takes deceleration times the speed off each second, then caps the speed at maxSpeed.
	/// </summary>
	public void ManageSpeed(float deceleration, float maxSpeed, bool ignoreY)
	{
		Vector3 velocity = body.velocity;
		float y = velocity.y;
		if (ignoreY)
		{
			velocity.y = 0f;
		}
		velocity -= velocity * Mathf.Min(1f, deceleration * Time.deltaTime);
		if (velocity.magnitude > maxSpeed)
		{
			velocity = velocity.normalized * maxSpeed;
		}
		if (ignoreY)
		{
			velocity.y = y;
		}
		body.velocity = velocity;
	}

	public void RotateToVelocity(float turnSpeed, bool ignoreY)
	{
		Vector3 velocity = body.velocity;
		if (ignoreY)
		{
			velocity.y = 0f;
		}
		TurnTo(velocity, turnSpeed);
	}

	/// <summary>
	/// Turns toward lookPoint, a point in the world.
	/// </summary>
	public void RotateToDirection(Vector3 lookPoint, float turnSpeed, bool ignoreY)
	{
		Vector3 direction = lookPoint - transform.position;
		if (ignoreY)
		{
			direction.y = 0f;
		}
		TurnTo(direction, turnSpeed);
	}

	void TurnTo(Vector3 direction, float turnSpeed)
	{
		if (direction.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), turnSpeed * Time.deltaTime);
		}
	}
}
