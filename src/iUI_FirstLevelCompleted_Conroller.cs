/*
 * One-time panel shown after the first level is completed. It hides itself in Awake, and
 * UpdateState only records and logs the state, so a separate TryShow call is needed to show it.
 * With the state at 0, TryShow adds an EnableAction to targetToControl whose callback reports
 * completion to MainGameDataController, hides the panel and removes that component.
 */
using UnityEngine;

[DefaultExecutionOrder(-99999)]
public class iUI_FirstLevelCompleted_Conroller : MonoBehaviour
{
    public GameObject targetToControl;
    /// <summary>
    /// -1 until UpdateState is called; TryShow shows the panel only at 0.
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

        Debug.Log("iUI_FirstLevelCompleted_Conroller state changed to " + SavedState);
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
        MainGameDataController.sFirstLevelCompleted_Complete();

        gameObject.SetActive(false);
        EnableAction ea = targetToControl.GetComponent<EnableAction>();
        if(ea != null)
        {
            Destroy(ea);
        }
    }
}
