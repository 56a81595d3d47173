/*
 * Opens a web page only when a mouse press and release both happen on this object, after playing
 * the menu sound. Leaving the object between press and release clears the click, so the page does
 * not open.
 */
using UnityEngine;

public class GotoWeb : MonoBehaviour {

	bool wasClicked = false;
	public GameObject moreGamesRequestor = null; 
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	
	public void OnMouseDown()
	{
		wasClicked = true;
		Activate();
	}
	
	public void OnMouseUp()
	{
		if(wasClicked)
		{
			wasClicked = false;
			SoundEffect.Play(Sound.Menu);
			
			Application.OpenURL("http://www.gamestudio.example/index.php/products/win8apps");
		}
	}
	
	public void OnMouseEnter()
	{
		if(wasClicked)
		{
			Activate();
		}
	}
	
	public void OnMouseExit()
	{
		wasClicked = false;
		Deactivate();
	}
	
	public void Activate()
	{
	}
	
	public void Deactivate()
	{
	}
	
}
