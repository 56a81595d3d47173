/*
 * World-space button that returns to the main menu scene, either on a click released over it or on
 * the Cancel input. Start and Update keep it one twentieth of the screen width in from the left
 * edge. The press flag is cleared if the pointer leaves before release. Awake hides the renderer
 * and disables the collider unconditionally, on consoles included.
 */
using UnityEngine;

public class ReturnToMainMenu : MonoBehaviour
{
    public Camera menuCamera;

    private bool wasClicked = false;
    private int lastScreenWidth = -1;

    public void Awake() {
        if (GamePlay.isConsole) {
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponent<Renderer>().GetComponent<Collider>().enabled = false;
        }
        Debug.Log("Hide Home");
        gameObject.GetComponent<Renderer>().enabled = false;
        gameObject.GetComponent<Renderer>().GetComponent<Collider>().enabled = false;
    }

    public void Start() {
        Vector3 screenRef = menuCamera.WorldToScreenPoint(gameObject.transform.position);
        Vector3 target = menuCamera.ScreenToWorldPoint(new Vector3(Screen.width/20f, screenRef.y, screenRef.z));
        lastScreenWidth = Screen.width;
        gameObject.transform.position = target;
    }

    public void Update() {
        // Cancel is checked every frame, before the resize check, and takes the same path as a
        // click.
        if (Input.GetButtonDown("Cancel")) {
            GotoMainMenu();
        }
        if (Screen.width != lastScreenWidth) {
            Vector3 screenRef = menuCamera.WorldToScreenPoint(gameObject.transform.position);
            Vector3 target = menuCamera.ScreenToWorldPoint(new Vector3(Screen.width/20f, screenRef.y, screenRef.z));
            lastScreenWidth = Screen.width;
            gameObject.transform.position = target;
        }
    }
	
    public void OnMouseDown()
    {
        wasClicked = true;
        Activate();	
    }

    public void OnMouseUp() {
        if (wasClicked) {
            GotoMainMenu();
        }
    }

    /// <summary>
    /// Disables the menu camera if one is assigned, clears the click and level-GUI flags, plays a
    /// click and starts the scene transition.
    /// </summary>
    public void GotoMainMenu() {
        if (menuCamera) {
            menuCamera.gameObject.SetActive(false);
        }
        wasClicked = false;
        LevelManager.showGUI = false;
        SoundEffect.Play(Sound.Click);
        TransitionManager.instance.LoadScene("MainMenu", true);
    }

    public void OnMouseEnter() {
        if (wasClicked)
            Activate();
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
