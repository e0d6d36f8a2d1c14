/*
 * Shows one mission line with an optional completion image and a localized template filled with
 * progress values and two text parts supplied by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.SimpleLocalization;

public class subUI_LeftPanel_NextIlandProgress_WwLine : MonoBehaviour
{
    public LocalizedText_Interface WwMissionLine_Completed;
    public LocalizedText_Interface WwMissionLine_Universal;
    public GameObject ImageForeground	;
    public TextMeshProUGUI InfoLine	;

    /// <summary>
    /// The template receives {0} the completed prefix or empty, {1} curValue, {2} targetValue, {3}
    /// mainTextLine and {4} additionalTextLine. An index above 4 throws FormatException.
    /// </summary>
    public void UpdateLineData(bool imageState, int curValue, int targetValue, string mainTextLine, string additionalTextLine)
    {
        // ImageForeground is optional. When imageState is true, the completed prefix is also
        // passed as {0}, and the numbers are formatted with the current culture.
        if (ImageForeground != null)
        {
            ImageForeground.SetActive(imageState);
        }

        InfoLine.text = string.Format(WwMissionLine_Universal.LocalizedString(),
                                imageState ? WwMissionLine_Completed.LocalizedString() : string.Empty
                              , curValue
                              , targetValue
                              , mainTextLine
                              , additionalTextLine
                              );
    }
}
