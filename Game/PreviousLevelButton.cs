/*
 * Places a clickable world-space button one twentieth of the screen width in from the left edge of
 * the menu camera's view. A completed click steps the saved chapter back by one and loads that
 * chapter's level-selection scene. Awake deactivates it on consoles or when the chapter is below
 * 1, so it only appears where there is an earlier chapter. A click counts only if the press is not
 * cancelled by the pointer leaving before release.
 */
using UnityEngine;

public class PreviousLevelButton : MonoBehaviour
{
    public Camera menuCamera;

    private bool wasClicked = false;
    /// <summary>
    /// Start records the width, and Update compares against it so that repositioning runs only
    /// after a resize.
    /// </summary>
    private int lastScreenWidth = -1;

    public void Awake() {
        if (GamePlay.isConsole || GameGUI.globalChapter < 1) {
            gameObject.SetActive(false);
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponent<Renderer>().GetComponent<Collider>().enabled = false;
        }
    }

    public void Start() {
        Vector3 screenRef = menuCamera.WorldToScreenPoint(gameObject.transform.position);
        // Keeps the button's current screen y and depth and replaces only x; on a 1920-pixel-wide
        // screen the button lands at x = 96 pixels.
        Vector3 target = menuCamera.ScreenToWorldPoint(new Vector3(Screen.width/20f, screenRef.y, screenRef.z));
        lastScreenWidth = Screen.width;
        gameObject.transform.position = target;
    }

    public void Update() {
        if (Screen.width != lastScreenWidth) {
            Vector3 screenRef = menuCamera.WorldToScreenPoint(gameObject.transform.position);
            Vector3 target = menuCamera.ScreenToWorldPoint(new Vector3(Screen.width/20f, screenRef.y, screenRef.z));
            lastScreenWidth = Screen.width;
            gameObject.transform.position = target;
        }
    }

    public void OnMouseDown() {
        wasClicked = true;
        Activate();
    }

    public void OnMouseUp() {
        if (wasClicked) {
            if (menuCamera) {
                menuCamera.gameObject.SetActive(false);
            }
            wasClicked = false;
            LevelManager.showGUI = false;
            // Chapters are zero-based here but scene names are one-based, so going from chapter 2
            // to chapter 1 loads ChooseLevel2.
            GameGUI.globalChapter -= 1;
            PlayerPrefs.SetInt("Chapter", GameGUI.globalChapter);
            PlayerPrefs.Save();
            SoundEffect.Play(Sound.Click);
            TransitionManager.Instance.LoadScene("ChooseLevel"+(GameGUI.globalChapter+1), true);
        }
    }

    public void OnMouseEnter() {
        if (wasClicked)
            Activate();
    }

    public void OnMouseExit() {
        wasClicked = false;
        Deactivate();
    }

    public void Activate() {
    }

    public void Deactivate() {
    }
}
