using UnityEngine;

/// <summary>
/// Switches its laser (the staticLaser trigger) on startDelay seconds in, then off after
/// laserOnTime and on again after a random laserOffTimeMin to laserOffTimeMax. With
/// requireKeyToShutdown it goes off for good once howManyKeyRequired keys are found.
/// </summary>
public class StaticLaser : MonoBehaviour
{
	public GameObject laser;
	public bool requireKeyToShutdown;
	public int howManyKeyRequired;
	public float laserOnTime = 2f;
	public float laserOffTimeMin = 1f;
	public float laserOffTimeMax = 2f;
	public float startDelay;

	void Start()
	{
		laser.SetActive(false);
		Invoke("LaserOn", startDelay);
	}

	void LaserOn()
	{
		laser.SetActive(true);
		Invoke("LaserOff", laserOnTime);
	}

	void LaserOff()
	{
		laser.SetActive(false);
		Invoke("LaserOn", Random.Range(laserOffTimeMin, laserOffTimeMax));
	}

	void Update()
	{
		if (requireKeyToShutdown && GameGUI.totalKeyFound >= howManyKeyRequired)
		{
			CancelInvoke();
			laser.SetActive(false);
			enabled = false;
		}
	}
}
