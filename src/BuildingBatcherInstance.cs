using UnityEngine;

/// <summary>
/// Batches the placed buildings for drawing.
/// </summary>
public class BuildingBatcherInstance : MonoBehaviour
{
    public void PrepareReset()
    {
    }

    public void EnableBatching()
    {
    }
}
