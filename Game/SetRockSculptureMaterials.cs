/*
 * Gives this renderer the sculpture material at the current chapter index; a chapter outside the
 * array leaves the existing material in place.
 */
using UnityEngine;

public class SetRockSculptureMaterials : MonoBehaviour
{
    public Material[] sculptureMaterials;

    void Awake() {
        if (GameGUI.globalChapter > -1 && GameGUI.globalChapter < sculptureMaterials.Length) {
            gameObject.GetComponent<Renderer>().material = sculptureMaterials[GameGUI.globalChapter];
        }
    }
}
