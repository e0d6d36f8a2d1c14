using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added to a new object when a building is placed: sends coins from the reacting neighbours and
/// for the total bonus.
/// </summary>
public class CoinsSpawner : MonoBehaviour
{
    public void GenerateCoinsMovementForAllInfluences(List<BuildingPreview.BuildingHandlerPoint_Reaction> Handlers_Result, int TotalBonus)
    {
    }
}
