/*
 * Tracks a staged goal: Stages are worked through in order, lastLevel is the current one, and each
 * stage counts built buildings from its list, points or levels up to DesiredCounter. Posts go
 * through the TryPostCurStage methods and reach only the current stage; when it fills,
 * OnCurLevelCompleted advances lastLevel, shows the matching level objects and updates the
 * progress UI. Completion is measured against Levels.Length, so Stages needs at least that many
 * entries. Start registers the object with GlobalWwManager, and SerializeData and DeSerializeData
 * save and restore the level and each stage's counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingWw : MonoBehaviour
{
    public enum BuildingWwMode
    {
        buildBuildingsCount, // current counter
        pointsReceived, // current points [incremental]
        levelsReaching, // current counter
    }

    public List<BuildingWwStage> Stages = new List<BuildingWwStage>();

    [SerializeField][ReadOnly] private int lastLevel = -1;
    /// <summary>
    /// Set when a stage completes and cleared in LateUpdate, so further posts in the same frame
    /// cannot complete a second stage.
    /// </summary>
    bool LastTickLevelChanged = false;

    public GameObject[] Levels;
    public GameObject[] LastLevel;
    /// <summary>
    /// Below Levels.Length, objects 0 through the level are shown, so level 2 of 4 shows 0, 1 and
    /// 2. At or past it, every Levels object is hidden and the LastLevel objects are shown.
    /// </summary>
    public void SetWwLevel(int desiredWwLevel)
    {
        lastLevel = desiredWwLevel;

        if (lastLevel >= Levels.Length)
        {
            for (int i = 0; i < LastLevel.Length; i++)
            {
                LastLevel[i].SetActive(true);
            }

            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < LastLevel.Length; i++)
            {
                LastLevel[i].SetActive(false);
            }

            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i].SetActive(desiredWwLevel >= i);
            }
        }

        Update_UI();
    }
    public int GetWwLevel()
    {
        return lastLevel;
    }
    /// <summary>
    /// Returns false past the last level; otherwise fills the refs from that stage.
    /// </summary>
    public bool GetLevelData(int levelIndex, ref int curValue, ref int targetValue, ref string mainText, ref string buildingsText)
    {
        if(levelIndex >= Levels.Length)
        {
            return false;
        }

        Stages[levelIndex].GetLevelData(ref curValue, ref targetValue, ref mainText, ref buildingsText);

        return true;
    }

    /// <summary>
    /// Begins at level 0; DeSerializeData can move it to a saved level.
    /// </summary>
    public void Start()
    {
        SetWwLevel(0);
        GlobalWwManager.sRegisterWwObject(this);
    }
    public void LateUpdate()
    {
        LastTickLevelChanged = false;
    }

    private void OnCurLevelCompleted()
    {
        Debug.Log("Level of Ww completed!");
        LastTickLevelChanged = true;
        SetWwLevel(lastLevel + 1);
        UI_GameStatsRoot.sPlayNewSubLevelParticles();

        if (IsWwCompleted())
        {
            GlobalWwManager.sTriggerWwCompleted();
        }

        Update_UI();
    }

    /// <summary>
    /// Gives the fraction of levels done, clamped to 0..1; for example 2 of 4 gives 0.5.
    /// </summary>
    public float GetNextLevelProgress()
    {
        return Mathf.Clamp01(((float)lastLevel)/ ((float)Levels.Length));
    }

    public bool IsWwCompleted()
    {
        return lastLevel >= Levels.Length;
    }
    private void Update_UI()
    {
        UI_GameStatsRoot.SetIlandProgress(GetNextLevelProgress(), true);
    }

    [System.Serializable]
    public class BuildingWwStage
    {
        public BuildingWwMode Mode;

        public int DesiredCounter;
        [SerializeField][ReadOnly] int CurCounter;

        public BuildingObject[] DesiredBuildings;

        /// <summary>
        /// Only buildBuildingsCount stages match buildings, compared by reference against
        /// DesiredBuildings.
        /// </summary>
        public bool IsBuildingInStage(BuildingObject building)
        {
            if (Mode == BuildingWwMode.buildBuildingsCount)
            {
                for (int i = 0; i < DesiredBuildings.Length; i++)
                {
                    if (DesiredBuildings[i] == building)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Adds Counter and clamps the result to 0..DesiredCounter, and reaching the target invokes
        /// the callback; for example with target 10 and a count of 8, adding 5 sets 10 and fires
        /// it. A stage already at its target fires again on any later non-negative add.
        /// </summary>
        public void AddCounter(int Counter, System.Action OnDesiredReached)
        {
            CurCounter+=Counter;
            if(CurCounter < 0)
            {
                CurCounter = 0;
            }
            if(CurCounter >= DesiredCounter)
            {
                CurCounter = DesiredCounter;
                if(OnDesiredReached != null)
                {
                    OnDesiredReached.Invoke();
                }
            }
        }
        /// <summary>
        /// Adds only when the stage's mode matches, and returns whether it did.
        /// </summary>
        public bool AddCounterIfMatch(BuildingWwMode ControlMode, int Counter, System.Action OnDesiredReached)
        {
            if(ControlMode == Mode)
            {
                AddCounter(Counter, OnDesiredReached);
                return true;
            }
            return false;
        }

        // Next level data accessing
        // 1.
        // (curValue / targetValue)
        // 2.
        // (txtCurSubLevelProgressValueText.text = curValue.ToString() + "/" + targetValue.ToString();)
        // 3.
        // (buildingsText)
        public void GetLevelData(ref int curValue, ref int targetValue, ref string mainText, ref string buildingsText)
        {
            curValue = CurCounter;
            targetValue = DesiredCounter;

            
            if (Mode != BuildingWwMode.buildBuildingsCount)
            {
                buildingsText = string.Empty;
            }
            else
            {
                // Starts with a space, then each name in brackets, with names separated by commas.
                buildingsText = " ";
                for (int i = 0; i < DesiredBuildings.Length; i++)
                {
                    buildingsText += "[" + DesiredBuildings[i].GetNameLang() + "]";
                    if(i < DesiredBuildings.Length - 1)
                    {
                        buildingsText += ", ";
                    }
                }
            }

            mainText = Statistics.sLocalizeWwMode(Mode);
        }

        /// <summary>
        /// Shifts left by 3 and by 4, and DeSerializeData shifts back; for example a CurCounter of
        /// 5 is stored as 40.
        /// </summary>
        public void SerializeData(out int Param_0, out int Param_1)
        {
            // Current data
            // Mode
            // DesiredCounter
            // DesiredBuildings (already done by reference!!!)

            Param_0 = CurCounter << 3; // Fit-in-bits
            Param_1 = DesiredCounter << 4; // Fit-in-bits
        }
        /// <summary>
        /// Progress is restored only when the saved target equals the current DesiredCounter;
        /// otherwise it restarts at 0.
        /// </summary>
        public void DeSerializeData(int Param_0, int Param_1)
        {
            if (DesiredCounter == (Param_1 >> 4))
            {
                CurCounter = Param_0 >> 3;
            }
            else
            {
                CurCounter = 0;
            }
        }
    }

    #region Serialization
    /// <summary>
    /// levelsData_0 and levelsData_1 hold one pair per stage, in Stages order.
    /// </summary>
    [System.Serializable]
    public class Serialization_Ww
    {
        public int LastLevel;
        public int[] levelsData_0;
        public int[] levelsData_1;
    }
    public Serialization_Ww SerializeData()
    {
        Serialization_Ww serdata = new Serialization_Ww();
        serdata.LastLevel = lastLevel;

        serdata.levelsData_0 = new int[Stages.Count];
        serdata.levelsData_1 = new int[Stages.Count];
        for(int i = 0; i < Stages.Count; i++)
        {
            int data0;
            int data1;
            Stages[i].SerializeData(out data0, out data1);
            serdata.levelsData_0[i] = data0;
            serdata.levelsData_1[i] = data1;
        }

        return serdata;
    }
    public void DeSerializeData(Serialization_Ww inputData)
    {
        // A null save or a level of -1 leaves the current state untouched.
        if (inputData == null || inputData.LastLevel == -1)
        {
            return;
        }

        // Stops at the shortest of the three lengths, so unmatched stages keep their counters.
        for(int i = 0; i < Stages.Count && i < inputData.levelsData_0.Length && i < inputData.levelsData_1.Length; i++)
        {
            Stages[i].DeSerializeData(inputData.levelsData_0[i], inputData.levelsData_1[i]);
        }
        SetWwLevel(inputData.LastLevel);
        Update_UI();
    }
    #endregion

    /// <summary>
    /// Counts towards the current stage only when the building is in its list; positive counts are
    /// also recorded in the last-building memory.
    /// </summary>
    public void TryPostCurStage_BuildingBuilded(int counter, BuildingObject building)
    {
        if(LastTickLevelChanged)
        {
            return;
        }
        if (IsWwCompleted())
        {
            return;
        }
        int i = GetWwLevel();
        if (Stages[i].IsBuildingInStage(building))
        {
            if (counter > 0)
            {
                Statistics.sPreviousBuilding_Memory_Add_Ww_Building(counter, building);
            }
            Stages[i].AddCounter(counter, OnCurLevelCompleted);
        }
    }

    /// <summary>
    /// Only trigger in "gain points" way => (value > 0)
    /// </summary>
    /// <param name="counter"></param>
    public void TryPostCurStage_Points(int counter)
    {
        if (LastTickLevelChanged)
        {
            return;
        }
        if (IsWwCompleted())
        {
            return;
        }
        int i = GetWwLevel();
        if(Stages[i].AddCounterIfMatch(BuildingWwMode.pointsReceived, counter, OnCurLevelCompleted))
        {
            Statistics.sPreviousBuilding_Memory_Add_Ww_Score(counter);
        }
    }
    /// <summary>
    /// BE CAREFUL ABOUT IT! => WE CALCULATE TOTAL POINTS VALUE => CALLING FOR POINTS REMOVE == JUST REDUCE VALUE => (value < 0)
    /// </summary>
    /// <param name="counter"></param>
    public void RevertScoreFromMemory(int counter)
    {
        // Ignores LastTickLevelChanged and passes no callback, so a revert never completes a
        // stage, and the counter cannot drop below 0.
        if (IsWwCompleted())
        {
            return;
        }
        int i = GetWwLevel();
        Stages[i].AddCounterIfMatch(BuildingWwMode.pointsReceived, counter, null);
    }

    public void TryPostCurStage_LevelReaching(int counter) // Surprise! All buildings revert will simply working (OPPOSITE OF BuildingWwMode.pointsReceived)
    {
        if (LastTickLevelChanged)
        {
            return;
        }
        if (IsWwCompleted())
        {
            return;
        }
        int i = GetWwLevel();
        if(Stages[i].AddCounterIfMatch(BuildingWwMode.levelsReaching, counter, OnCurLevelCompleted))
        {
            // No statistics
        }
    }
    /// <summary>
    /// Works like RevertScoreFromMemory, but for a levelsReaching stage.
    /// </summary>
    public void RevertLevelFromMemory(int counter)
    {
        if (IsWwCompleted())
        {
            return;
        }
        int i = GetWwLevel();
        Stages[i].AddCounterIfMatch(BuildingWwMode.levelsReaching, counter, null);
    }
}
