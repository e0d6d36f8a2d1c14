using System;
using UnityEngine;

/// <summary>
/// Level asset: the island seed and size, how its keys are earned, its locks, its wonder and its
/// reward card.
/// </summary>
public class LevelItem_Object : ScriptableObject
{
    public enum KeyReceiveQuest { Standart, Random, SinOnlyLevel, SinOnlyPercentage, Ww }

    [Serializable]
    public class LevelData
    {
        public int Id;
        public int Keys;
        public bool Reached;
        public int TotalScore;
    }

    public LevelData Data = new LevelData();

    public KeyReceiveQuest keyReceivingMode;

    public int TerrainRandomSeed;
    public int SubIlandsLimit;
    public int StartedIslandLevel;

    public bool IsCollectionIgnore;
    public bool IsBiomeLockedMode;
    public bool IsRoadLockedMode;

    public BuildingObject Ww;

    /// <summary>
    /// Shares of the grid (0..1) that must be built over for the second and third keys.
    /// </summary>
    public float Condition1 = 0.3f;
    public float Condition2 = 0.6f;

    /// <summary>
    /// The card added to the collection when the level is completed; may be null.
    /// </summary>
    public BuildingObject CompletionRevard;

    public BuildingObject GetCompletionRevard
    {
        get
        {
            return CompletionRevard;
        }
    }

    public bool CheckCondition1(float filling)
    {
        return filling >= Condition1;
    }

    public bool CheckCondition2(float filling)
    {
        return filling >= Condition2;
    }

    public float GetCondition1()
    {
        return Condition1;
    }

    public float GetCondition2()
    {
        return Condition2;
    }
}
