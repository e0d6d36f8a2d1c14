/*
 * Shows one travel key requirement line: an optional key image and a localized template filled
 * with an already-reached prefix and a level value.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class subUI_LeftPanel_NextIlandProgress_KeyLine : MonoBehaviour
{
    public LocalizedText_Interface TravelOpenOnIlandLevel_Lang;
    public LocalizedText_Interface KeyAlreadyReached_Base_Lang;
    public GameObject KeyForeground	;
    public TextMeshProUGUI InfoLine		;

    /// <summary>
    /// The template receives {0} the already-reached text or empty and {1} the value. The float
    /// overload uses default float formatting under the current culture, so 2.5 prints as "2.5"
    /// where the period is the decimal separator.
    /// </summary>
    public string GetFormatted_TravelOpenOnIlandLevel(bool keyState_Base, int Value)
    {
        return string.Format(TravelOpenOnIlandLevel_Lang.LocalizedString(), keyState_Base ? KeyAlreadyReached_Base_Lang.LocalizedString() : string.Empty, Value);
    }

    public string GetFormatted_TravelOpenOnIlandLevel(bool keyState_Base, float Value)
    {
        return string.Format(TravelOpenOnIlandLevel_Lang.LocalizedString(), keyState_Base ? KeyAlreadyReached_Base_Lang.LocalizedString() : string.Empty, Value);
    }

    public void UpdateLineData(bool keyState_Base, bool keyState, int value)
    {
        // KeyForeground is optional; the text is set either way.
        if (KeyForeground != null) 
        {
            KeyForeground.SetActive(keyState);
        }

        InfoLine.text = GetFormatted_TravelOpenOnIlandLevel(keyState_Base, value);
    }

    public void UpdateLineData(bool keyState_Base, bool keyState, float value)
    {
        if (KeyForeground != null)
        {
            KeyForeground.SetActive(keyState);
        }

        InfoLine.text = GetFormatted_TravelOpenOnIlandLevel(keyState_Base, value);
    }
}
