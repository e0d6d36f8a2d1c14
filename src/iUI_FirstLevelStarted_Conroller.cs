/*
 * One-time panel for the start of the first level. It hides itself in Awake; UpdateState(false)
 * shows it at once and adds an EnableAction to targetToControl whose callback reports completion
 * to MainGameDataController, hides the panel and removes that component.
 */
using UnityEngine;

[DefaultExecutionOrder(-99999)]
public class iUI_FirstLevelStarted_Conroller : MonoBehaviour
{
    public GameObject targetToControl;
    /// <summary>
    /// -1 until UpdateState is called; -1 and 1 both keep the panel hidden.
    /// </summary>
    int SavedState = -1;

    public void Awake()
    {
        gameObject.SetActive(false);
    }

    public void UpdateState(bool state)
    {
        if (state)
        {
            SavedState = 1;
        }
        else
        {
            SavedState = 0;

        }

        TryShow();
    }

    public void TryShow()
    {
        if(SavedState == 0)
        {
            gameObject.SetActive(true);
            EnableAction ea = targetToControl.AddComponent<EnableAction>();
            ea.OnEnableAction = CallbackAction;
        }
        else
        {
            gameObject.SetActive(false);

        }
    }

    private void CallbackAction()
    {
        MainGameDataController.sFirstLevelStarted_Complete();

        gameObject.SetActive(false);
        EnableAction ea = targetToControl.GetComponent<EnableAction>();
        if(ea != null)
        {
            Destroy(ea);
        }
    }
}
