using UnityEngine;

/// <summary>
/// Hint for the travel to the next island: its conditions by mode, the wonder mode and the
/// collectable card of the island.
/// </summary>
public class UI_LeftPanel_NextIlandProgress : MonoBehaviour
{
    public enum nextIlandMode { _3Params, _LevelOnly, _PercentageOnly, _Ww }

    public static void sSetWwMode(bool state)
    {
    }

    public static void sVisualizeHint(nextIlandMode mode)
    {
    }

    public static void sHide()
    {
    }

    public void Set_CollectableInfo(BuildingObject reward, bool state)
    {
    }
}
