/*
 * Moves the bullet forward at 10 units per second. On a collision it sets MachineGun.isHit when it
 * hits the Player, then hides itself, turns off its collider and is destroyed two seconds later.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

	public GameObject hitFx;
	private GameObject player;
	private float speed = 10;

	void Awake ()
	{
		player = GameObject.FindGameObjectWithTag("Player");
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
	}

	void OnCollisionEnter(Collision collision)
	{
		if ((collision.gameObject.tag == "Player") && !MachineGun.isHit)
		{
			MachineGun.isHit = true;
		}

		GetComponent<Renderer>().enabled = false;
		GetComponent<SphereCollider>().enabled = false;
		Destroy(gameObject, 2f);
	}
}
