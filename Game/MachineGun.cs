using UnityEngine;

/// <summary>
/// Fires a bullet from shootPoint every fireRate seconds while the game plays. While the player
/// is within range it takes aim at him, and counts in targetingCount (the mole shows its target).
/// isHit is set by a bullet that reaches the player, which kills it.
/// </summary>
public class MachineGun : MonoBehaviour
{
	public static bool isHit;
	public GameObject bulletPrefab;
	public Transform shootPoint;
	public float fireRate = 0.5f;
	public float range = 6f;

	private Transform player;
	private bool aiming;

	void Awake()
	{
		isHit = false;
	}

	void Start()
	{
		player = GameObject.FindWithTag("Player").transform;
		InvokeRepeating("Shoot", fireRate, fireRate);
	}

	void Shoot()
	{
		if (GameGUI.gamePlaying && !GameGUI.gamePaused)
		{
			Instantiate(bulletPrefab, shootPoint.position, shootPoint.rotation);
		}
	}

	void Update()
	{
		bool aim = GameGUI.gamePlaying && Vector3.Distance(shootPoint.position, player.position) <= range;
		if (aim)
		{
			shootPoint.LookAt(player);
		}
		if (aim != aiming)
		{
			aiming = aim;
			GameGUI.targetingCount += aim ? 1 : -1;
		}
		if (isHit && GameGUI.gamePlaying)
		{
			GameGUI.playerDied = true;
			GameGUI.bloodExplode = true;
		}
	}
}
