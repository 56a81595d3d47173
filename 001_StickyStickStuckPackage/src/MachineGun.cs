using UnityEngine;

/// <summary>
/// Fires a bullet from shootPoint every fireRate seconds while the game plays. isHit is set by a
/// bullet that reaches the player, which kills it.
/// </summary>
public class MachineGun : MonoBehaviour
{
	public static bool isHit;
	public GameObject bulletPrefab;
	public Transform shootPoint;
	public float fireRate = 0.5f;

	void Awake()
	{
		isHit = false;
	}

	void Start()
	{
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
		if (isHit && GameGUI.gamePlaying)
		{
			GameGUI.playerDied = true;
			GameGUI.bloodExplode = true;
		}
	}
}
