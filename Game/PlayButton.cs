using UnityEngine;

public class PlayButton : MonoBehaviour
{

    public RotateHoleImage rotateHoleImage;
    public Vibration vibration;
    public UIBlackHole blackHole;
    public GameObject titleCamera;
    public GameObject holePlane;
    public PlayMoleFall playMoleFall; 

    private bool wasClicked = false;
    private bool wasSelected = false;
    private bool growing = true;
    private float scaleFactor = 0.003f;
    private int scaleCounter = 0;
    public AudioClip digThisSound;

    void Start()
    {
        InvokeRepeating("ScaleMe", 0.035f, 0.035f);
    }

    void Update()
    {

        // we are in the title screen here; Esc means Quit
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // wasSelected is never cleared, so holding or pressing Submit again, or a click, cannot
        // start the sequence a second time.
        if (Input.GetButton("Submit") && !wasSelected)
        {
            wasSelected = true;
            PlayGame();
        }

    }

    void OnMouseDown()
    {
        wasClicked = true;
        Activate();
    }

    void OnMouseUp()
    {
        // Only a press that began on this button counts; leaving the button clears wasClicked, so
        // releasing elsewhere does nothing.
        if (wasClicked && !wasSelected)
        {
            wasSelected = true;
            PlayGame();
        }
    }

    /// <summary>
    /// Timeline from this call: talking at 0.2 s, the celebration and hole spin at 1.6 s, then the
    /// hole, the drop and the blackout at 2 s.
    /// </summary>
    public void PlayGame()
    {
        // Cleared so that OnMouseEnter cannot reactivate the button after the game has started.
        wasClicked = false;

        SoundEffect.Play(Sound.MOLE_CRY);

        if (titleCamera)
            titleCamera.SetActive(false);

        // this sound will start even if play button is click on the title screen
        SoundEffect.Play(Sound.HUNDRED_POINT_COIN_SCORE);

        vibration.StartShaking();

        // play sound
        Invoke("StartTalking", 0.2f);

        // start falling
        Invoke("StartFall", 1.6f);

        // show the hole plane
        Invoke("ShowHole", 2f);
    
    }

    void StartTalking()
    {
    }

    void StartFall()
    {
        rotateHoleImage.startTextureRotate();
        playMoleFall.startFall1();
    }

    void ShowHole()
    {
        holePlane.SetActive(true);
        playMoleFall.startFall2();

        // close the scene after the bloacks close
        // UIBlackHole script was attached to the image in canvas; it playes the blackout animation
        if (blackHole)
        {
            blackHole.Close();
            // Waits 2 s so the blackout animation can finish before the scene changes.
            Invoke("CloseScene", 2f);
        }
        // if there is no blackhole image attched to the play button; quickly close the scene
        else
            CloseScene();
    }

    void CloseScene()
    {
        TransitionManager.Instance.LoadScene("IntroScene", true);
    }

    void OnMouseEnter()
    {
        if (wasClicked)
        {
            Activate();
        }
    }

    void OnMouseExit()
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

    /// <summary>
    /// Called every 0.035 s from Start. Ten steps of 0.003 grow the scale by 0.03, then ten steps
    /// shrink it back, so one pulse lasts about 0.7 s.
    /// </summary>
    void ScaleMe()
    {
        if (growing)
        {
            gameObject.transform.localScale += new Vector3(scaleFactor, scaleFactor, scaleFactor);
            scaleCounter += 1;
            if (scaleCounter == 10)
            {
                growing = false;
            }
        }
        else
        {
            gameObject.transform.localScale -= new Vector3(scaleFactor, scaleFactor, scaleFactor);
            scaleCounter -= 1;
            if (scaleCounter == 0)
            {
                growing = true;
            }
        }
    }

}
