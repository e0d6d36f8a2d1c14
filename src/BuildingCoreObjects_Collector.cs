/*
 * Keeps every registered building core, highlights the cores of a chosen type, marks those within
 * a given distance of a point, and adds points to them when a building is placed there. Points are
 * saved as one array in registration order. On load, DeSerializeData only stores that array, and
 * each core takes the entry at its own registration index as it registers. The array must
 * therefore be loaded before the buildings that carry the cores are put back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The building cores of the island: shows those of a type while previewing and adds points to
/// them when a building is placed in their reach.
/// </summary>
public class BuildingCoreObjects_Collector : MonoBehaviour
{
    public static BuildingCoreObjects_Collector instance = null;

    /// <summary>
    /// The cores' points, in the order the cores were built.
    /// </summary>
    [Serializable]
    public class Serialization_BuildingCoreObjects_Collector
    {
        public int[] Points;
    }

    List<BuildingCoreObject_Settings> Cores = new List<BuildingCoreObject_Settings>();
    // Loaded before the buildings that carry the cores are put back; each core takes its own as it
    // registers.
    int[] LoadedPoints = null;

    void Awake()
    {
        instance = this;
    }

    public static void sRegisterCore(BuildingCoreObject_Settings core)
    {
        if (instance == null) return;
        int[] loaded = instance.LoadedPoints;
        // The nth core to register (n is Cores.Count before the add) takes loaded[n]. With [4,7]
        // loaded, a third core keeps its own Points.
        if (loaded != null && instance.Cores.Count < loaded.Length)
        {
            core.Points = loaded[instance.Cores.Count];
        }
        instance.Cores.Add(core);
    }

    public static void sClearAllChilds()
    {
        if (instance == null) return;
        // LoadedPoints is kept, so cores that register after a clear are matched from index 0
        // again.
        instance.Cores.Clear();
    }

    public static void sShow(BuildingCoreObject_Settings.BuildingCoreType coreType)
    {
        if (instance == null) return;
        foreach (BuildingCoreObject_Settings core in instance.Cores)
        {
            // Type None turns every highlight off, and InReach is switched off on all cores.
            core.Highlight.SetActive(coreType != BuildingCoreObject_Settings.BuildingCoreType.None && core.CoreType == coreType);
            core.InReach.SetActive(false);
        }
    }

    public static void sUpdateBuildingSitePosition(Vector3 pos, BuildingCoreObject_Settings.BuildingCoreType coreType, float influenceDist, int score)
    {
        if (instance == null) return;
        foreach (BuildingCoreObject_Settings core in instance.Cores)
        {
            core.InReach.SetActive(IsInReach(core, coreType, influenceDist, pos));
        }
    }

    static bool IsInReach(BuildingCoreObject_Settings core, BuildingCoreObject_Settings.BuildingCoreType coreType, float influenceDist, Vector3 pos)
    {
        // Uses the full 3D distance and counts the limit as in reach: a core at (0,0,0) with pos
        // (3,0,4) is 5 away and is in reach at influenceDist 5. Type None never reaches any core.
        return coreType != BuildingCoreObject_Settings.BuildingCoreType.None && core.CoreType == coreType && Vector3.Distance(core.transform.position, pos) <= influenceDist;
    }

    public static void sAddPointsToObjectsByType(BuildingCoreObject_Settings.BuildingCoreType coreType, float influenceDist, int points, Vector3 pos)
    {
        if (instance == null) return;
        foreach (BuildingCoreObject_Settings core in instance.Cores)
        {
            if (IsInReach(core, coreType, influenceDist, pos))
            {
                // Every core in reach gets the full points, not a share.
                core.Points += points;
                LightningCore_Base lightning = core.GetComponent<LightningCore_Base>();
                if (lightning != null)
                {
                    lightning.StartAnimation(null);
                }
            }
        }
    }

    public Serialization_BuildingCoreObjects_Collector SerializeData()
    {
        return new Serialization_BuildingCoreObjects_Collector { Points = Cores.ConvertAll(core => core.Points).ToArray() };
    }

    public void DeSerializeData(Serialization_BuildingCoreObjects_Collector inputData)
    {
        // Null clears the stored points, so cores that register next keep their own.
        LoadedPoints = inputData == null ? null : inputData.Points;
    }
}
