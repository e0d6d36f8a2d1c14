using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The missions list: every island level and which one is active. Id -1 is the free world and
/// -32 the random island.
/// </summary>
public class LevelsDB : MonoBehaviour
{
    public static LevelsDB instance = null;

    [Serializable]
    public class Serialization_LevelsDB
    {
        [Serializable]
        public struct Serialization_LevelItem
        {
            public int Id;
            public int Keys;
            public bool Reached;
            public int TotalScore;
            public int TerrainRandomSeed;
            public int SubIlandsLimit;
        }

        public Serialization_LevelItem[] levelsData;
    }

    public List<subUI_LevelItem_Mirror> Levels = new List<subUI_LevelItem_Mirror>();

    int CurrentActiveIlandId = -1;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public int GetCurrentActiveIlandId()
    {
        return CurrentActiveIlandId;
    }

    /// <summary>
    /// Null if no level has that id.
    /// </summary>
    public subUI_LevelItem_Mirror FindLevelMatch(int id)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            if (Levels[i].BaseSettings.Data.Id == id)
            {
                return Levels[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Makes the level active and shows the selection overlay on it only.
    /// </summary>
    public void ActivateSelectionOverlay(int id)
    {
        CurrentActiveIlandId = id;
        for (int i = 0; i < Levels.Count; i++)
        {
            Levels[i].SelectionOverlay.SetActive(Levels[i].BaseSettings.Data.Id == id);
        }
    }

    public static void sMarkLevelReached(int id)
    {
        if (instance == null)
        {
            return;
        }
        subUI_LevelItem_Mirror level = instance.FindLevelMatch(id);
        if (level != null)
        {
            level.CurSettings.Data.Reached = true;
        }
    }

    public Serialization_LevelsDB SerializeData()
    {
        Serialization_LevelsDB result = new Serialization_LevelsDB();
        result.levelsData = new Serialization_LevelsDB.Serialization_LevelItem[Levels.Count];
        for (int i = 0; i < Levels.Count; i++)
        {
            LevelItem_Object cur = Levels[i].CurSettings;
            result.levelsData[i].Id = cur.Data.Id;
            result.levelsData[i].Keys = cur.Data.Keys;
            result.levelsData[i].Reached = cur.Data.Reached;
            result.levelsData[i].TotalScore = cur.Data.TotalScore;
            result.levelsData[i].TerrainRandomSeed = cur.TerrainRandomSeed;
            result.levelsData[i].SubIlandsLimit = cur.SubIlandsLimit;
        }
        return result;
    }

    /// <summary>
    /// With saved data every level gets a fresh copy of its asset with the saved state on it. With
    /// null (no save, or a new island where MGDC passes null) only levels without a copy get one,
    /// so the progress of this session is kept.
    /// </summary>
    public void DeSerializeData(Serialization_LevelsDB inputData)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            subUI_LevelItem_Mirror level = Levels[i];
            if (inputData == null)
            {
                if (level.CurSettings == null)
                {
                    level.CurSettings = Instantiate(level.BaseSettings);
                }
                continue;
            }

            level.CurSettings = Instantiate(level.BaseSettings);
            if (inputData.levelsData == null)
            {
                continue;
            }
            for (int j = 0; j < inputData.levelsData.Length; j++)
            {
                if (inputData.levelsData[j].Id == level.BaseSettings.Data.Id)
                {
                    level.CurSettings.Data.Keys = inputData.levelsData[j].Keys;
                    level.CurSettings.Data.Reached = inputData.levelsData[j].Reached;
                    level.CurSettings.Data.TotalScore = inputData.levelsData[j].TotalScore;
                    level.CurSettings.TerrainRandomSeed = inputData.levelsData[j].TerrainRandomSeed;
                    level.CurSettings.SubIlandsLimit = inputData.levelsData[j].SubIlandsLimit;
                    break;
                }
            }
        }
    }
}
