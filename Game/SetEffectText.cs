/*
 * In Awake, sets an EffectManager's text to a localized string chosen by textNumber: 0 for course
 * clear, 1 for epic win. Other values, or no manager, leave the text untouched.
 */
using UnityEngine;

public class SetEffectText : MonoBehaviour
{
    public EffectManager effectManager;
    public int textNumber;

    void Awake() {
        if (effectManager) {
            switch (textNumber) {
                case 0:
                    effectManager.Text = Localization.getLocalizedString("courseclear");
                    break;
                case 1:
                    effectManager.Text = Localization.getLocalizedString("epicwin");
                    break;
            }
        }
    }		
}
