/*
 * Keeps one scene-wide road manager that turns point lists into LineRenderer children cloned from
 * a prefab template, and keeps each road's points in a list for saving and undo. A new road flows
 * through GenerateRoadInstance: its points are jittered and drawn, stored with their index
 * recorded for undo, and scored, and then its width grows in over time. Undo subtracts the score,
 * destroys the object and nulls the road's slot in the list. Loading redraws stored points
 * unchanged, with no score, animation or undo record. The static wrappers reach the component
 * through `instance`, which Awake sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;


/// <summary>
/// The very low execution order runs this Awake before most scripts, so `instance` is set before
/// other components call the static wrappers.
/// </summary>
[DefaultExecutionOrder(-99999)]
public class TerrainRoads_Root : MonoBehaviour
{
    static public TerrainRoads_Root instance = null;

    [System.Serializable]
    public class Serialization_TerrainRoads_Root
    {
        public GlobalSerialization.LineArrayInstance[] RoadsData;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // The template is deactivated, so clones made from it start inactive and are only
            // shown once InsertDataInsideLineRenderer has filled in their positions.
            TerrainRoadPrefab.SetActive(false);
        }
        else
        {
            if (instance != this)
            {
                // A duplicate removes its whole GameObject, not just this component.
                Destroy(this.gameObject);
            }
        };
    }


    static public void sClearAllChilds()
    {
        if (instance == null) { return; };
        instance.ClearAllChilds();
    }

    public void ClearAllChilds()
    {
        // Children are gathered first because destroying them while enumerating the transform
        // would change the set being walked.
        List<GameObject> childList = new List<GameObject>();

        foreach (Transform child in this.transform)
        {
            childList.Add(child.gameObject);
        }

        if (Application.isPlaying)
        {
            // In play mode Destroy is deferred to the end of the frame. Outside play mode only
            // DestroyImmediate removes objects.
            childList.ForEach(child => Destroy(child));
        }
        else
        {
            childList.ForEach(child => DestroyImmediate(child));
        }

        RoadFullDataStorage.Clear();
    }








    static public GameObject sGenerateRoadObjectForExtensionUsage()
    {
        if (instance == null) { return null; };
        return instance.GenerateRoadObjectForExtensionUsage();
    }

    /// <summary>
    /// Returns false if the object has no LineRenderer. Otherwise the caller's list is replaced,
    /// through ref, with the jittered points that were drawn.
    /// </summary>
    static public bool sUpdateRoadObjectForExtensionUsage(GameObject roadObject, ref List<Vector3> inputPointsData)
    {
        LineRenderer LR = roadObject.GetComponent<LineRenderer>();
        if (LR == null) { return false; };
        instance.InsertDataInsideLineRenderer(roadObject, ref inputPointsData);
        return true;
    }

    public GameObject GenerateRoadObjectForExtensionUsage()
    {
        List<Vector3> data = new List<Vector3>();
        // With two points the repopulate loop does not run, so the line is exactly these two
        // points.
        data.Add(Vector3.zero); data.Add(Vector3.forward); // just two points, doesnt matter...
        return this.GenerateRoadLine(ref data).gameObject;
    }



    static public void sGenerateRoadInstance(List<Vector3> RoadFullData, int bonusScore, BuildingHandlerPoint handlerPoint)
    {
        if(instance == null) { return; };
        instance.GenerateRoadInstance(RoadFullData, bonusScore, handlerPoint);
    }

    public void GenerateRoadInstance(List<Vector3> RoadFullData, int bonusScore, BuildingHandlerPoint handlerPoint)
    {
        // Because of ref, RoadFullData becomes the jittered list, so the stored points match what
        // is drawn and can be reloaded without jittering again.
        LineRenderer roadLR = GenerateRoadLine(ref RoadFullData, true);
        AssignRoadData(RoadFullData);
        // Example: bonusScore 7 at 0.2 gives 1.4, which rounds up to 2.
        int score = GetScore(bonusScore);
        MainGameDataController.sAddScore(score);
        Statistics.PreviousBuilding_Memory_Add_RoadLine(roadLR.gameObject, score);
        StartCoroutine(RoadBuildingAnimation_Coroutine_V1(roadLR, handlerPoint));
    }

    /// <summary>
    /// Only the score and the object are undone here. The stored point slot is nulled separately
    /// through Revert_PreviousBuilding_Memory_roadIndexes_FromMemory.
    /// </summary>
    static public void sRevertRoadFromMemory(GameObject roadGameObject, int roadScore)
    {
        MainGameDataController.sAddScore(-roadScore);
        Destroy(roadGameObject);
    }

    public GameObject TerrainRoadPrefab;


    #region GlobalSerializationRegion

        public List<GlobalSerialization.LineArrayInstance> RoadFullDataStorage; // global variable

    #endregion




    #region Private Methods
    private LineRenderer GenerateRoadLine(ref List<Vector3> RoadFullData, bool repopulateBefore = true)
    {
        GameObject NewRoad = Instantiate(TerrainRoadPrefab, this.transform);
        return InsertDataInsideLineRenderer(NewRoad, ref RoadFullData, repopulateBefore);
    }
    private LineRenderer InsertDataInsideLineRenderer(GameObject GO, ref List<Vector3> RoadFullData, bool repopulateBefore = true)
    {
        LineRenderer LR = GO.GetComponent<LineRenderer>();
        if (repopulateBefore) { RoadFullData = RepopulateRoadData(RoadFullData); };
        LR.positionCount = RoadFullData.Count;

        LR.SetPositions(RoadFullData.ToArray());
        GO.SetActive(true);
        return LR;
    }


    private void GenerateRoadInstance(List<Vector3> RoadFullData)
    {
        if (RoadFullData == null) { return; };
        // Loaded points are already jittered, so repopulation is off here.
        if (RoadFullData.Count < 2) { return; };
        GenerateRoadLine(ref RoadFullData, false);
    }


    #endregion


    #region PublicMethods
    static public void sPrepareReset()
    {
        if (instance == null) { return; };
        instance.StopAllCoroutines();
    }


    public float TimeBeroreStartRoadBuild = 5f;
    static public float sGetTimeBeforeStartRoad()
    {
        if (instance == null) { return 5f; };
        return instance.TimeBeroreStartRoadBuild;
    }

    public float HalfDist = 0.25f;
    public float RoadBuildingTime = 5f;

    [Range(0f, 1f)]
    public float BonusScorePercent = 0.2f;

    public List<Vector3> RepopulateRoadData(List<Vector3> RoadFullData)
    {
        // The output holds the two endpoints plus two points per interior point. For 4 input
        // points that is 6.
        List<Vector3> newData = new List<Vector3>(RoadFullData.Count + (RoadFullData.Count - 2) * 2); // guess default capacity
        newData.Add(RoadFullData[0]);
        for (int i = 1; i <= RoadFullData.Count - 2; i++)
        {
            Vector3 p0 = RoadFullData[i - 1];
            Vector3 p1 = RoadFullData[i + 0];
            Vector3 p2 = RoadFullData[i + 1];

            Vector3 p0to1 = (p1 - p0).normalized;
            Vector3 p2to1 = (p1 - p2).normalized;

            // The point sits before the corner: it is pulled back along the incoming segment by
            // HalfDist, pushed away from the next point by HalfDist/2, and given a random
            // 0..HalfDist offset on x and z. Y stays unchanged.
            newData.Add(new Vector3((UnityEngine.Random.value) * HalfDist, 0, (UnityEngine.Random.value) * HalfDist) + p1 + (p2to1 * HalfDist * 0.5f) - (p0to1 * HalfDist));
            // The second point is the corner itself with its own random x/z offset.
            newData.Add(new Vector3((UnityEngine.Random.value) * HalfDist, 0, (UnityEngine.Random.value) * HalfDist) + p1);
        }
        newData.Add(RoadFullData[RoadFullData.Count - 1]);

        return newData;
    }


    IEnumerator RoadBuildingAnimation_Coroutine_V1(LineRenderer LR, BuildingHandlerPoint handlerPoint)
    {
        // width animation
        float time = 0;
        // `memory` keeps the original key widths. Every animated width is that value times the
        // curve percent.
        float[] memory = new float[LR.widthCurve.keys.Length];
        Keyframe[] newKeyframes = LR.widthCurve.keys;
        float animationDuration = Statistics.sGetRoadBuildingAnimationTime();
        time = animationDuration;
        float totalTime = time;

        AnimationCurve newAnimCurve = Statistics.sGetRoadsBuildingAnimationCurve();

        Keyframe kOne = new Keyframe();

        for (int i = 0; i < memory.Length; i++)
        {
            memory[i] = LR.widthCurve.keys[i].value;
            newKeyframes[i].value = 0;
            // Tangents and weights are zeroed, so scaling the key values scales the curve's shape
            // without stray slopes.
            newKeyframes[i].outWeight = newKeyframes[i].outTangent = newKeyframes[i].inWeight = newKeyframes[i].inTangent = 0;
            newKeyframes[i].weightedMode = WeightedMode.None;
        }

        AnimationCurve newWidthCurve = new AnimationCurve(newKeyframes);

        LR.widthCurve = newWidthCurve;

        // The width stays at zero during the pre-build wait.
        yield return new WaitForSeconds(Statistics.sGetBuildingAnimationTime() * Statistics.sGetRoadPreBuildingTime_Coeff());
        yield return null;

        // The loop stops early if the handler point or the line has been destroyed.
        while (time > 0 && handlerPoint != null && LR != null)
        {
            float passedTime = totalTime - time;
            // Example: totalTime 2 with time 0.5 left gives passedTime 1.5, so the curve is read
            // at 0.75.
            float percent = newAnimCurve.Evaluate(passedTime / totalTime);

            for (int i = memory.Length - 1; i >= 0; i--)
            {
                kOne = newKeyframes[i];
                kOne.value = memory[i] * percent;
                newKeyframes[i] = kOne;
            }

            // The curve is assigned back each frame because LineRenderer hands out a copy of
            // widthCurve and edits to it are not applied.
            newWidthCurve.keys = newKeyframes;
            LR.widthCurve = newWidthCurve;

            time = time - Time.deltaTime;

            yield return null;
        }
    }

    public void FailGenerationRoadInstance(int bonusScore, BuildingHandlerPoint handlerPoint)
    {
        // Failure rounds down while GetScore rounds up. For bonusScore 7 at 0.2 the loss is 1
        // coin, while a success would score 2. A result of zero spawns no coins.
        int bonus = Mathf.FloorToInt((float)bonusScore * BonusScorePercent);
        if(bonus != 0)
        {
            BuildingPreview.sGenerateCoinsFromBuildingNow(handlerPoint, -bonus);
        };
    }

    static public int GetScore(int bonusScore)
    {
        return Mathf.CeilToInt((float)bonusScore * instance.BonusScorePercent);
    }

    #endregion

    public void AssignRoadData(List<Vector3> NewRoadFullData)
    {
        // Null lists and lists of fewer than two points are neither stored nor indexed.
        if (NewRoadFullData == null || NewRoadFullData.Count < 2) { return; };
        GlobalSerialization.LineArrayInstance LAI = new GlobalSerialization.LineArrayInstance(NewRoadFullData);
        RoadFullDataStorage.Add(LAI);
        // The recorded index is the position in the list. Undo only nulls slots and never removes
        // them, so later indexes stay valid.
        Statistics.PreviousBuilding_Memory_AddRoadIndexes(RoadFullDataStorage.Count - 1);
    }

    static public void Revert_PreviousBuilding_Memory_roadIndexes_FromMemory(int index)
    {
        instance.RoadFullDataStorage[index] = null;
    }

    public Serialization_TerrainRoads_Root SerializeData()
    {
        Serialization_TerrainRoads_Root saveFile = new Serialization_TerrainRoads_Root();
        // Nulled slots are left out of the save. The live list keeps them, so the recorded undo
        // indexes still point at their roads.
        saveFile.RoadsData = RoadFullDataStorage.FindAll(item => item != null).ToArray();
        return saveFile;
    }

    public void DeSerializeData(Serialization_TerrainRoads_Root inputData)
    {
        if (inputData == null || inputData.RoadsData == null) // first : new game
        {
            // A missing save starts an empty list with room for 512 roads.
            RoadFullDataStorage = new List<GlobalSerialization.LineArrayInstance>(512);
        }
        else
        {
            RoadFullDataStorage = new List<GlobalSerialization.LineArrayInstance>(inputData.RoadsData);
            // Roads are rebuilt from last to first, so child objects are created in reverse of the
            // stored order.
            for (int i = RoadFullDataStorage.Count - 1; i >= 0; i--)
            {
                GenerateRoadInstance(RoadFullDataStorage[i].UnLoadData());
            }
        }
    }

}
