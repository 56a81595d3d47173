/*
 * Caches this object's ParticleSystem and records real startup time at start; Update does nothing.
 */
using UnityEngine;
 
public class ParticleAnimator : MonoBehaviour {
    ParticleSystem particle;
    double lastTime;
 
    void Awake () {
        particle = GetComponent<ParticleSystem>();
    }

    void Start () {
        lastTime = Time.realtimeSinceStartup;
    }
 
    void Update () {

    }
}
