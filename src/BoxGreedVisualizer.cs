/*
 * Builds and shows one mesh of flat squares for the grid cells that pass tryGetCellValue, each
 * square at its cell's stored height. Static wrappers let other code rebuild, show or hide the
 * mesh through the single awake instance, and do nothing before one wakes. The renderer starts
 * hidden, so a rebuild shows nothing until sOnStartVisualization.
 */
using System.Collections.Generic;
using UnityEngine;
using CompleteProject;

/// <summary>
/// Draws the building grid over the island: a square for each free cell, shown while a building
/// is being placed.
/// </summary>
public class BoxGreedVisualizer : MonoBehaviour
{
    public static BoxGreedVisualizer instance = null;

    public MeshFilter GridMesh;
    public MeshRenderer GridRenderer;

    void Awake()
    {
        instance = this;
        GridRenderer.enabled = false;
    }

    public static void sUpdateGrid(BoxGrid grid)
    {
        if (instance == null) return;
        instance.UpdateMesh(grid);
    }

    public static void sUpdateGridSmallPart(BoxGrid grid, Vector2Int[] gridCoords)
    {
        if (instance == null) return;
        // Rebuilds the whole mesh, the same as sUpdateGrid.
        instance.UpdateMesh(grid);
    }

    public static void sOnStartVisualization()
    {
        if (instance == null) return;
        instance.GridRenderer.enabled = true;
    }

    public static void sOnEndVisualization()
    {
        if (instance == null) return;
        instance.GridRenderer.enabled = false;
    }

    public void UpdateMesh(BoxGrid grid)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        for (int y = 0; y < grid.data.Height; y++)
        {
            for (int x = 0; x < grid.data.Width; x++)
            {
                int index = grid.GridCoordToLinearCoord(x, y);
                if (!grid.tryGetCellValue(index))
                {
                    continue;
                }
                float height = grid.data.Heights[index];
                int first = vertices.Count;
                // Corners are in local space, one unit per cell, with grid y on the Z axis. Cell
                // (2,3) at height 1.5, with 8 vertices already added, gives (2,1.5,3), (2,1.5,4),
                // (3,1.5,4) and (3,1.5,3) as vertices 8 to 11, and triangles 8,9,10 and 8,10,11,
                // wound clockwise seen from above so they face up.
                vertices.Add(new Vector3(x, height, y));
                vertices.Add(new Vector3(x, height, y + 1));
                vertices.Add(new Vector3(x + 1, height, y + 1));
                vertices.Add(new Vector3(x + 1, height, y));
                triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        GridMesh.sharedMesh = mesh;
    }

    public void AssignCorrectionVector(Vector3 correction)
    {
        // The vertices are local, so moving this object shifts the whole grid.
        transform.position = correction;
    }
}
