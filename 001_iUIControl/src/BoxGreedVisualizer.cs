using UnityEngine;
using CompleteProject;

/// <summary>
/// Draws the building grid over the island.
/// </summary>
public class BoxGreedVisualizer : MonoBehaviour
{
    public static void sUpdateGrid(BoxGrid grid)
    {
    }

    public static void sUpdateGridSmallPart(BoxGrid grid, Vector2Int[] gridCoords)
    {
    }

    public static void sOnStartVisualization()
    {
    }

    public static void sOnEndVisualization()
    {
    }

    public void UpdateMesh(BoxGrid grid)
    {
    }

    public void AssignCorrectionVector(Vector3 correction)
    {
    }
}
