using UnityEngine;

/// <summary>
/// Holds a material and an EffectManager. The class does no work on its own.
/// </summary>
public class ChangePS4TextMaterial : MonoBehaviour {
	
	public Material ps4TextMaterial;
	public EffectManager effectManager;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
