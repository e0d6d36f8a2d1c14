/*
 * Keeps a Toggle on this object in step with CursorLockingSystem: Awake copies the current lock
 * state into it, and every later change is passed to sSetCursorLockingState.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace iUI_Control
{
    [DefaultExecutionOrder(90000)]
    public class iUI_Control_LockCursorMode : MonoBehaviour
    {
        public void Awake()
        {
            Toggle tg = GetComponent<Toggle>();

            // Set before the listener is added, so this first sync does not call back into the
            // system.
            tg.isOn = CursorLockingSystem.sGetCurrentState();

            tg.onValueChanged.AddListener(OnValueChanged);
        }

        public void OnValueChanged(bool newState)
        {
            CursorLockingSystem.sSetCursorLockingState(newState);
        }
    }
}
