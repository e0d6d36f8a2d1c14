using UnityEngine;

/// <summary>
/// Marker: a sibling of the building card template that carries this is kept when the panel is
/// rebuilt.
/// </summary>
public class subUI_Marker_BuildingPanelIgnore : MonoBehaviour
{
}
