using UnityEngine;

/// <summary>
/// A flying bat pushed along its direction (0 left, 1 right, 2 down, 3 up). EnemyCollider
/// triggers set a new direction; unless triggersOnly, an obstacle other than the player turns it
/// back. A ghost bat switches its ghost mode, in which it is unseen, every ghostTime seconds.
/// </summary>
public class BatEnemyDetails : MonoBehaviour
{
	public int initialDirection;
	public float force = 10f;
	public bool triggersOnly;
	public bool ghost;
	public float ghostTime = 2f;
	public GameObject batExplodeEffectPrefab;

	private static readonly Vector3[] directions = { Vector3.left, Vector3.right, Vector3.down, Vector3.up };
	private Vector3 direction;
	private bool ghostOn;
	private bool moving = true;
	private Rigidbody body;

	void Awake()
	{
		// Set while GameGUI builds the level, so the player's Start sees it.
		if (ghost)
		{
			GameGUI.hasGhosts = true;
		}
	}

	void Start()
	{
		body = GetComponent<Rigidbody>();
		body.useGravity = false;
		direction = directions[initialDirection];
		if (ghost)
		{
			InvokeRepeating("SwitchGhost", ghostTime, ghostTime);
		}
	}

	void Update()
	{
		if (!moving || !GameGUI.gamePlaying || GameGUI.gamePaused)
		{
			return;
		}
		RaycastHit hit;
		if (!triggersOnly && body.SweepTest(direction, out hit, 0.4f) && !hit.collider.isTrigger && hit.collider.tag != "Player")
		{
			SetDirection(-direction);
		}
		body.AddForce(direction * force * Time.deltaTime, ForceMode.Impulse);
	}

	void OnTriggerStay(Collider other)
	{
		EnemyCollider enemyCollider = other.GetComponent<EnemyCollider>();
		if (enemyCollider && enemyCollider.direction < directions.Length)
		{
			SetDirection(directions[enemyCollider.direction]);
		}
	}

	void SetDirection(Vector3 newDirection)
	{
		if (newDirection != direction)
		{
			direction = newDirection;
			body.velocity = Vector3.zero;
		}
	}

	void SwitchGhost()
	{
		ghostOn = !ghostOn;
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = !ghostOn;
		}
	}

	public bool isGhostOn()
	{
		return ghostOn;
	}

	/// <summary>
	/// Stops and flies onto the player.
	/// </summary>
	public void EatMiko()
	{
		moving = false;
		body.velocity = Vector3.zero;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player)
		{
			transform.position = player.transform.position;
		}
	}

	public void DieFromBoulder()
	{
		GameGUI.batsKilled++;
		if (batExplodeEffectPrefab)
		{
			Instantiate(batExplodeEffectPrefab, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
