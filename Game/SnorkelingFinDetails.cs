/*
 * Spinning pickup that makes a non-swimming player start swimming when touched. Awake pre-creates
 * a hidden pickup effect at its position. Start makes its collider ignore the player, enemies,
 * carried objects and active second players. Update toggles an inner light with night and spins
 * the pickup. On pickup it plays a sound, shows the effect and destroys itself, while the
 * separately created effect object stays in the scene.
 */
using UnityEngine;

public class SnorkelingFinDetails : MonoBehaviour
{
    public GameObject pickupEffectPrefab;
    public AudioClip collectSound;
    public bool collected;
    public GameObject innerLight;

    private GameObject pickupEffect;
    private bool nightSet;
    /// <summary>
    /// Gathered in Awake, where FindGameObjectsWithTag returns only objects active at that moment,
    /// and filtered again by active state in Start.
    /// </summary>
    private GameObject[] player2Objects;

    void Awake() {
        player2Objects =  GameObject.FindGameObjectsWithTag("Player2");
        if (pickupEffectPrefab) { 
            pickupEffect = (GameObject)Instantiate(pickupEffectPrefab, transform.position, Quaternion.Euler(0.0f, 0.0f, 0.0f));
            pickupEffect.SetActive(false);
        }
    }

    //Called once as soon as the scene starts
    void Start()
    {
        if (GameGUI.isNight) {
            if (innerLight)
                innerLight.SetActive(true);
            nightSet = true;
        }
        else {
            if (innerLight)
                innerLight.SetActive(false);
            nightSet = false;
        }

        // Expects a Player-tagged object to exist; each of its colliders is paired with this
        // object's collider.
        Collider[] colliders = GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>();
        foreach (Collider c in colliders) {
            Physics.IgnoreCollision(c, GetComponent<Collider>());
        }
        GameObject[] taggedObjects =  GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject other in taggedObjects) {
            colliders = other.GetComponents<Collider>();
            foreach (Collider c in colliders) {
                Physics.IgnoreCollision(c, GetComponent<Collider>());
            }
        }
        taggedObjects =  GameObject.FindGameObjectsWithTag("Carry");
        foreach (GameObject other in taggedObjects) {
            colliders = other.GetComponents<Collider>();
            foreach (Collider c in colliders) {
                Physics.IgnoreCollision(c, GetComponent<Collider>());
            }
        }
        foreach (GameObject other in player2Objects) {
            // Skips second players that were deactivated between Awake and Start.
            if (other.activeSelf && other.activeInHierarchy) {
                colliders = other.GetComponents<Collider>();
                foreach (Collider c in colliders) {
                    Physics.IgnoreCollision(c, GetComponent<Collider>());
                }
            }
        }
    }

    void Update() {
        if (GameGUI.isNight && !nightSet) {
            if (innerLight)
                innerLight.SetActive(true);
            nightSet = true;
        }
        else if (!GameGUI.isNight && nightSet) {
            if (innerLight)
                innerLight.SetActive(false);
            nightSet = false;
        }

        // Spins 150 degrees per second about world up, whatever the object's tilt.
        transform.Rotate(Vector3.up, Time.deltaTime*150, Space.World);
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            PlayerMove pm = other.gameObject.GetComponent<PlayerMove>();
            // A player who is already swimming passes through without collecting it, so the fin
            // stays in place.
            if (pm && !pm.isSwimming()) {
                Pickup();
                pm.StartSwimming();
            }
        }
    }

    private void Pickup() {
        // The collected flag stops a second trigger in the same frame from repeating the pickup
        // before the end-of-frame Destroy takes effect.
        if (!collected) {
            collected = true;
            if (collectSound) {
                // PlayClipAtPoint uses a temporary source, so the sound keeps playing after this
                // object is gone.
                AudioSource.PlayClipAtPoint(collectSound, transform.position);
            }
            if (pickupEffect) {
                pickupEffect.SetActive(true);
            }
            Destroy(gameObject);
        }
    }
}
