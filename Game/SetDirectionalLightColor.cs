/*
 * Copies the colour chosen by GameGUI onto the assigned light during Awake.
 */
using UnityEngine;

public class SetDirectionalLightColor : MonoBehaviour
{
	public Light directionalLight;

    void Awake() {
		directionalLight.color = GameGUI.getDirectionalLightColor();
    }
}
