/*
 * Swaps this renderer's material for the one at the current chapter index, and leaves it unchanged
 * when the chapter is outside the array.
 */
using UnityEngine;

public class SetGameBackgroundMaterials : MonoBehaviour
{
	public Material[] backgroundMaterials;

	void Awake() {
		if (GameGUI.globalChapter > -1 && GameGUI.globalChapter < backgroundMaterials.Length) {
			gameObject.GetComponent<Renderer>().material = backgroundMaterials[GameGUI.globalChapter];
		}
	}
}
