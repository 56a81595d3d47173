/*
 * At start, switches to fullscreen at the widest resolution the display reports and sets quality
 * level 5, including the expensive changes.
 */
using UnityEngine;

public class SetWindows7Quality : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        int i;
        int maxWidth = 0;
        int maxHeight = 0;
        for (i = 0; i < Screen.resolutions.Length; i++) {
            if (Screen.resolutions[i].width > maxWidth) {
                maxWidth = Screen.resolutions[i].width;
                maxHeight = Screen.resolutions[i].height;
            }
        }

        // The switch runs only when both the current width and the current height differ from the
        // widest mode.
        if (maxWidth > 0 && Screen.width != maxWidth && Screen.height != maxHeight) {
            Screen.SetResolution(maxWidth, maxHeight, true);
        }
        QualitySettings.SetQualityLevel(5, true);
    }
	
	// Update is called once per frame
	void Update ()
	{
	}
}
