/*
 * Keeps a Toggle on this object in step with the no-shake mode of ScreenshakeManager; the toggle
 * is on when shaking is turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace iUI_Control
{
    [DefaultExecutionOrder(90000)]
    public class iUI_Control_ScreenShake : MonoBehaviour
    {
        public void Awake()
        {
            Toggle tg = GetComponent<Toggle>();

            // Set before subscribing, so loading the state does not write it back.
            tg.isOn = ScreenshakeManager.sGetNoShakeMode();

            tg.onValueChanged.AddListener(OnValueChanged);
        }

        public void OnValueChanged(bool newState)
        {
            ScreenshakeManager.sSetNoShakeMode(newState);
        }
    }
}
