/*
 * Shows a PLAY button in the centre of the screen that sets the visualizer's hSceneTimeScale to 1.
 * Once that value is above zero by any means, the component removes itself and the button
 * disappears.
 */
using UnityEngine;

namespace StickyStickStuckPackage
{
    public class StickmanPlayButton : MonoBehaviour
    {
        private bool togglePlay;
        private void Start()
        {
            togglePlay = false;
        }

        private void Update()
        {
            if (togglePlay)
            {
                // Looks up the visualizer by its scene name in each frame.
                GameObject.Find("GUI Visualizer").GetComponent<StickyStickStuckVisualizer>().hSceneTimeScale = 1;
            }
            if (GameObject.Find("GUI Visualizer").GetComponent<StickyStickStuckVisualizer>().hSceneTimeScale > 0)
            {
                // Destroys only this component, not its GameObject.
                Destroy(this);
            }
        }

        void OnGUI()
        {
            //Rect button for play button
            if (GUI.Button(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 20, 140, 40), "PLAY"))
            {
                // The click is only recorded here, and the next Update acts on it.
                togglePlay = true;
            }
        }
    }
}
