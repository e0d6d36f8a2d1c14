/*
 * Handles a Toggle change by reading toggle.isOn itself: when on, shows the text in the normal
 * color and makes the input field editable; when off, grays the text, clears the field and locks
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace iUI_Control
{
    [DefaultExecutionOrder(90000)]
    public class iUI_Control_FP_Landscape : MonoBehaviour
    {
        public Color normalTextColor;
        public Color disabledTextColor;
        public TMP_InputField inputField;
        public TextMeshProUGUI text;
        public Toggle toggle;

        public void OnValueChanged()
        {
            bool newState = toggle.isOn;

            if (newState)
            {
                text.color = normalTextColor;
                inputField.interactable = true;
            }
            else
            { 
                text.color = disabledTextColor;
                // Cleared on disable, so turning the toggle back on starts with an empty field.
                inputField.text = string.Empty;
                inputField.interactable = false;
            }
        }
    }
}
