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

    public BuildingObject GetCompletionRevard
    {
        get
        {
            return null;
        }
    }

    public bool CheckCondition1(float filling)
    {
        return false;
    }

    public bool CheckCondition2(float filling)
    {
        return false;
    }

    public float GetCondition1()
    {
        return 0f;
    }

    public float GetCondition2()
    {
        return 0f;
    }
}
