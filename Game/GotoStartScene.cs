/*
 * Loads the startGame scene whenever this wakes before GameGUI.started is set.
 */
using UnityEngine;

public class GotoStartScene : MonoBehaviour {
	public void Awake()
	{
		if(!GameGUI.started)
		{
			Application.LoadLevel("startGame");
		}
		
	}
	
	public void Start () {
	}
}
