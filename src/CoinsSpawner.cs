using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added to a new object when a building is placed: sends coins from the reacting neighbours and
/// for the total bonus.
/// </summary>
public class CoinsSpawner : MonoBehaviour
{
    /// <summary>
    /// One coin from each reacting neighbour with its value, and one from here with the rest of
    /// the total, all flying to the score; together they add exactly TotalBonus.
    /// </summary>
    public void GenerateCoinsMovementForAllInfluences(List<BuildingPreview.BuildingHandlerPoint_Reaction> Handlers_Result, int TotalBonus)
    {
        int rest = TotalBonus;
        for (int i = 0; i < Handlers_Result.Count; i++)
        {
            if (Handlers_Result[i].Value != 0)
            {
                SpawnCoin(Handlers_Result[i].point.transform, Handlers_Result[i].Value);
                rest -= Handlers_Result[i].Value;
            }
        }
        if (rest != 0)
        {
            SpawnCoin(transform, rest);
        }
    }

    void SpawnCoin(Transform from, int value)
    {
        Coin coin = CoinsPooler.GetNewInstanceOfGO().GetComponent<Coin>();
        coin.Spawn(from, true, UI_GameStatsRoot.instance.ScoreText.transform, false, value);
    }
}
