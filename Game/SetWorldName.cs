/*
 * In Awake, sets an EffectManager's text to the localized name of the world chosen by worldNumber,
 * which maps values 0 to 5 onto six string keys. Any other value, or a missing manager, leaves the
 * text as it was.
 */
using UnityEngine;

public class SetWorldName : MonoBehaviour
{
    public EffectManager effectManager;
    public int worldNumber;

    void Awake() {
        if (effectManager) {
            switch (worldNumber) {
                case 0:
                    effectManager.Text = Localization.getLocalizedString("underworld");
                    break;
                case 1:
                    effectManager.Text = Localization.getLocalizedString("covertops");
                    break;
                case 2:
                    effectManager.Text = Localization.getLocalizedString("carryon");
                    break;
                case 3:
                    effectManager.Text = Localization.getLocalizedString("borecore");
                    break;
                case 4:
                    effectManager.Text = Localization.getLocalizedString("evilcorplabs");
                    break;
                case 5:
                    effectManager.Text = Localization.getLocalizedString("waterygrave");
                    break;
            }
        }
    }     
}
