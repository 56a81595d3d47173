/*
 * Draws each string in text as its own label, stacked down the top-left corner of the screen.
 */
using UnityEngine;

namespace StickyStickStuckPackage
{
    public class ShowText : MonoBehaviour
    {
        public string[] text;

        private void Start()
        {

        }

        private void Update()
        {

        }

        private void OnGUI()
        {
            float count = 0;
            foreach (string line in text)
            {
                // Rows sit 20 pixels apart from y = 5, so the third string (count 2) is drawn at y
                // = 45.
                GUI.Label(new Rect(5, (count * 20) + 5, 1000, 22), line);
                count++;
            }
        }
    }
}
