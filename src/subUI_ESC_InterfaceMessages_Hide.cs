/*
 * Hides the level locked and unlocked info panels whenever this object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class subUI_ESC_InterfaceMessages_Hide : MonoBehaviour
{
    void OnDisable()
    {
        UI_LevelLocked_Info.sHide();
        UI_LevelUnLocked_Info.sHide();
    }
}
