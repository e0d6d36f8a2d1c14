using CompleteProject;
using UnityEngine;

public class BiomeTreeGenerationForBuilding : MonoBehaviour
{
    public bool DrawGizmos;
    public Vector3[] TreePositions;

    public float ScaleDecreasing = 0.77f;

    // This method just plant and destroy building handler points to disable all building features
    public void PlantTreesInside ()
    {
        for (int i = 0; i < TreePositions.Length; i++)
        {
            // The tree is chosen by the building's height. A null result leaves that slot empty.
            GameObject tree = Statistics.sRequestTreeForBuildingByHeight(transform.position.y);
            if (tree != null)
            {
                tree.transform.parent = transform; // One level above in parenting structure to avoid general views such BuildingObject.cs, CoreHandler.cs
                // Offsets are rotated by the local rotation, not the world rotation, then placed
                // at the building's world position.
                tree.transform.position = transform.localRotation * TreePositions[i] + transform.position;

                // With the default value each tree ends at 77% of its own scale.
                tree.transform.localScale = tree.transform.localScale * ScaleDecreasing;

                BuildingHandlerPoint handler = tree.GetComponent<BuildingHandlerPoint>();
                Destroy(handler);
            }
        }
    }
}
