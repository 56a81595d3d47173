using UnityEngine;

namespace StickyStickStuckPackage
{
    /// <summary>
    /// The demo's time control: the scene runs at hSceneTimeScale (0 at first, so it waits), which
    /// its slider sets too.
    /// </summary>
    public class StickyStickStuckVisualizer : MonoBehaviour
    {
        public float hSceneTimeScale;

        private void Update()
        {
            Time.timeScale = hSceneTimeScale;
        }

        private void OnGUI()
        {
            hSceneTimeScale = GUI.HorizontalSlider(new Rect(10, 10, 200, 20), hSceneTimeScale, 0f, 1f);
        }
    }
}
