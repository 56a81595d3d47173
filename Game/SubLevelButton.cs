/*
 * Level-selection button for one slot on a paged grid of 20 levels. Pressing it sets the global
 * level and loads the game scene, and selection changes restyle its number, score and stars.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SubLevelButton : MonoBehaviour
{
    public LevelDiamond lvlDiamond;
    public int level;
    public UnityEngine.UI.Button btn;
    public Text txtNumber;
    public Text txtScore;
    public Image imgStars;

	bool wasPressed = false;

    // Use this for initialization
    void Start ()
    {
    }
        
    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// wasPressed blocks further presses once the transition has begun.
    /// </summary>
    public void Button_Pressed() {	
        if (wasPressed)
            return;
		wasPressed = true;
		LevelManager.showGUI = false;
		SoundEffect.Play(Sound.Click);
		// Combines the slot with the one-based page number: level 3 on page 2 gives 3 + 20 = 23.
		GameGUI.globalLevel = level + (CSubLevels.activePage-1)*20;
		TransitionManager.Instance.LoadScene("GameScene", true);
    }

	public void ButtonSelected() {
        lvlDiamond.StartPulse();
        
        txtNumber.color = new Color(1, 1, 1, 1);
        txtScore.color = new Color(1, 1, 1, 1);
        imgStars.color = new Color(0, 1, 1, 1);
    }

    public void ButtonDeselected() {
        lvlDiamond.StopPulse();
        
        txtNumber.color = new Color(1, 206.0f / 255.0f, 96.0f / 255.0f, 1);
        txtScore.color = new Color(1, 206.0f / 255.0f, 96.0f / 255.0f, 1);
        imgStars.color = new Color(1, 1, 1, 1);
    }

    public void PointerEnter() {
        GameObject eventSystem = GameObject.Find("EventSystem");
        // Clearing the selection first means the button gets fresh deselect and select events even
        // when it was already selected.
        eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
        eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(btn.gameObject);
    }

	public void PointerExit() {
	
    }
}
