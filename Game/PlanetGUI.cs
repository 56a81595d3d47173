/*
 * Draws an on-screen help line, a frame-rate readout and a size field with a button that rebuilds
 * the Planetoid on the same GameObject.
 */
using UnityEngine;

public class PlanetGUI : MonoBehaviour
{

	private Planetoid myPlanet;

	private void Start()
	{
		myPlanet = GetComponent<Planetoid>();
		if (myPlanet == null)
		{
			Debug.LogWarning("PlanetGUI requires a Planetoid script on the same GameObject in order to function.");
		}
	}
	
	private void OnGUI()
	{
		GUI.Label(new Rect(4, Screen.height - 32, 512, 32), "L/R-click to dig or grow, WASD to move, shift to mouse-look");
		// Frame rate taken from the last frame's duration alone, so it jumps from frame to frame.
		GUI.Label(new Rect(Screen.width - 64, 4, 64, 32), (1 / Time.deltaTime).ToString("F1") + " FPS");
		
		GUI.BeginGroup(new Rect(4, Screen.height-128, 512, 96));
		GUILayout.Label("Planet Size in Voxels");
		// The field is refilled from Size every frame, so text that fails to parse, including
		// empty text, is dropped and the old value comes back.
		string sizeText = GUILayout.TextField(myPlanet.Size.ToString());
		try
		{
			myPlanet.Size = int.Parse(sizeText);
		} catch { }
		if (GUILayout.Button("Rebuild the planet!"))
		{
			Camera.main.gameObject.transform.position = myPlanet.transform.position + new Vector3(0, 0, -myPlanet.Size * 1.2f);
			Camera.main.gameObject.transform.LookAt(myPlanet.gameObject.transform);
			// Stops a build still in progress first, so it cannot keep adding cells to the planet
			// being torn down.
			myPlanet.StopAllCoroutines();
			myPlanet.DestroyPlanet();
			myPlanet.StartCoroutine(myPlanet.BuildPlanet());
		}
		GUI.EndGroup();
	}
}
