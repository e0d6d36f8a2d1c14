/*
 * Sets the animator's IsAnimated bool on at pointer enter and off at pointer exit.
 */
using UnityEngine;

public class CogButtonController_Mirror : MonoBehaviour
{
    public Animator Ac;

    public void OnPointerEnter()
    {
        Ac.SetBool("IsAnimated", true);
    }

    public void OnPointerExit()
    {
        Ac.SetBool("IsAnimated", false);
    }
}
