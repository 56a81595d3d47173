/*
 * Shows the texture signs[sign] on this renderer's material at start.
 */
using UnityEngine;

public class Signage : MonoBehaviour
{
	public int sign;
	public Texture[] signs;

	private void Start()
	{
		GetComponent<Renderer>().material.mainTexture = signs[sign];
	}

	private void Update()
	{
	}
}
