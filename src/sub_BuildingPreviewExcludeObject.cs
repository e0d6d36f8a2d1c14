/*
 * Marker component: LoadBuildingbuilding destroys every object carrying it from the preview copy.
 */
using UnityEngine;

public class sub_BuildingPreviewExcludeObject : MonoBehaviour
{
}
