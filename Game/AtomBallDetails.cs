/*
 * When the ball collides with anything not tagged Enemy, it spawns an explosion effect and
 * deactivates itself. If it hits a player during play, GameGUI's static flags record an explosive
 * death.
 */
using UnityEngine;

public class AtomBallDetails : MonoBehaviour
{

	public GameObject atomExplodeEffectPrefab;
	
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnCollisionEnter(Collision collision) 
	{
		if (collision.gameObject.tag != "Enemy")
		{
			Instantiate(atomExplodeEffectPrefab, transform.position, Quaternion.Euler(0, 0, 0));
			gameObject.SetActive(false);
			if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Player2")
			{
				if (GameGUI.gamePlaying)
				{
					GameGUI.playerDied = true;
					GameGUI.playerExplode = true;
				}
			}
		}
	}
}
