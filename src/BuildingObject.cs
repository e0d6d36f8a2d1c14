/*
 * Defines a building card as a Unity asset: the levels and biomes that allow it, whether it needs
 * a road link, how its starting rotation is chosen, which prefabs it spawns, how it reacts to
 * other buildings and which Steam stat or achievement it fires. Its footprint is a nested 15 by 15
 * boolean grid centred on the placement cell. That grid can be rotated in quarter turns, tested
 * against and stamped onto a BoxGrid, listed as world cells, or drawn as a flat quad mesh.
 * StartRotationToRealAngle produces quarter-turn counts from 0 to 4, the same range GetRotatedData
 * accepts. CheckGrid and AssignGrid take a footprint that is already rotated plus a placement
 * cell. Biome lists come from fixed presets and are compared with the world's biomes only when
 * biome locking mode is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using CompleteProject;


[CreateAssetMenu]
public class BuildingObject
    : ScriptableObject
{
    /// <summary>
    /// Pairs another building asset with a float limit, one entry of ProportionData.
    /// </summary>
    [System.Serializable]
    public class BuildingObject_CheckItem
    {
        public BuildingObject otherToCheck;
        public float MaxProportionValue;
    }

    [Header("Cards data")]
    public int AvailableFromLevel = 1;
    public int MaximumCountInOneGame = -1;
    public float MaximumIngamePercentage = float.PositiveInfinity;

    [Header("Is player CAN-T- have this card")]
    public bool IsCantBeInHand;
    /// <summary>
    /// Biomes this building may stand on. IsCanBuildOnThisBiome and HasMatchBiomes search it
    /// linearly, LoadBiomesColorIntoImages draws its colours in this order, and each
    /// Load...BiomeData preset overwrites it whole.
    /// </summary>
    public GroundColorizator.BiomeDataItem.BiomeData[] biomeData;

    public bool MustBeRoadConnected;

    [Header("Self building options")]
    public BuildingStartRotation buildingPossibleRotations;

    public GameObject[] BuildingPrefabs;
    public RenderTexture BuildingTexture;
    public bool IsAnimatedIcon;
    public BuildingBuildableType BuildingType;
    [ReadOnly]
    public int BuildingID = 0;
    public bool ExcludeBuildingZone;
    public BuildingCoreObject_Settings.BuildingCoreType AddBonusToCore;
    public string LName;
    public int BaseBonus;
    public float InfluenceDist;
    /// <summary>
    /// Created lazily from LName by GetNameLang. It is private with no serialization attribute, so
    /// Unity does not store it in the asset and it starts null on each load.
    /// </summary>
    GlobalConst.GlobalLocalizedString_AutoRelang NameLang = null;
    public List<BuildingObject_CheckItem> ProportionData = new List<BuildingObject_CheckItem>();
    //how this object reago others (should be less than 0 to looks interesting)
    [Serializable]
    public struct BuildingReaction
    {
        public BuildingObject reactObj;
        public int reactValue;
    }
    /// <summary>
    /// Read by GetReactValue and edited by tryUpdateReactionValue, which both match on reactObj.
    /// </summary>
    public List<BuildingReaction> reactions = new List<BuildingReaction>();
    
    /// <summary>
    /// Footprint half-size: offsets run from -Dim to Dim on each axis, so fDim is 15, the grid has
    /// 225 cells, and offset (0,0) sits at index 112.
    /// </summary>
    public const int Dim = 7;
    public const int fDim = Dim * 2 + 1;
    [Serializable]
    public class BuildingGridData
    {
        /// <summary>
        /// Integer cosine and sine of 90, 180 and 270 degrees, so the rotation formulas in
        /// GetRotatedData produce exact integer offsets.
        /// </summary>
        const int cos90 = 0;
        const int sin90 = 1;
        const int cos180 = -1;
        const int sin180 = 0;
        const int cos270 = 0;
        const int sin270 = -1;

        /// <summary>
        /// Row-major by y, with index = (x + Dim) + (y + Dim) * fDim; true marks a cell the
        /// building occupies.
        /// </summary>
        public bool[] greedUseData = new bool[fDim * fDim];
        public bool GetUseDataByCoord(int x, int y)
        {
            int linearIndex = GetLinearCoord(x, y);
            return greedUseData[linearIndex];
        }
        /// <summary>
        /// Examples: (-7,-7) maps to 0, (0,0) to 112 and (7,7) to 224. Offsets must lie in
        /// -Dim..Dim, because there is no range check and other values alias another cell or fall
        /// outside the array.
        /// </summary>
        public int GetLinearCoord(int x, int y)
        {
            return x + Dim + (y + Dim) * fDim;
        }
        /// <summary>
        /// Returns a new grid turned by rotIndex quarter turns and leaves this one unchanged. Each
        /// target cell (i,j) pulls from one source cell, so every result cell is written once.
        /// Because the grid is square and centred, every source offset also stays in -Dim..Dim.
        /// </summary>
        public BuildingGridData GetRotatedData(int rotIndex)
        {
            BuildingGridData Result = new BuildingGridData();
            // Folds the index into 0..4: 5 becomes 1, 9 becomes 1 and -1 becomes 3. A value of 4
            // is kept and handled like 0 below.
            while (rotIndex > 4)
                rotIndex -= 4;
            while (rotIndex < 0)
                rotIndex += 4;
            if (rotIndex == 0 || rotIndex == 4)
            {
                //Just copy data
                for (int i = 0; i < greedUseData.Length; i++)
                {
                    Result.greedUseData[i] = this.greedUseData[i];
                }
            }
            else
            {
                if (rotIndex == 1)
                    for (int i = -Dim; i <= Dim; i++)
                    {
                        for (int j = -Dim; j <= Dim; j++)
                        {
                            //from cos90 sin90
                            //   0   1
                            //  -1   0
                            int prevX = cos90 * i - sin90 * j;
                            int prevY = sin90 * i + cos90 * j;
                            Result.greedUseData[GetLinearCoord(i, j)] = this.greedUseData[GetLinearCoord(prevX, prevY)];
                        }
                    }
                if (rotIndex == 2)
                {
                    for (int i = -Dim; i <= Dim; i++)
                    {
                        for (int j = -Dim; j <= Dim; j++)
                        {
                            //from cos180 sin180
                            //  -1   0
                            //   0  -1
                            int prevX = cos180 * i - sin180 * j;
                            int prevY = sin180 * i + cos180 * j;
                            Result.greedUseData[GetLinearCoord(i, j)] = this.greedUseData[GetLinearCoord(prevX, prevY)];
                        }
                    }
                }
                if (rotIndex == 3)
                {
                    for (int i = -Dim; i <= Dim; i++)
                    {
                        for (int j = -Dim; j <= Dim; j++)
                        {
                            //from cos270 sin270
                            //   0  -1
                            //   1   0
                            int prevX = cos270 * i - sin270 * j;
                            int prevY = sin270 * i + cos270 * j;
                            Result.greedUseData[GetLinearCoord(i, j)] = this.greedUseData[GetLinearCoord(prevX, prevY)];
                        }
                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// Maps each occupied offset, shifted by placePos, to a grid cell and tests it with
        /// tryGetCellValue, stopping at the first false. A footprint with no occupied cells returns
        /// true.
        /// </summary>
        public bool CheckGrid(BoxGrid grid, Vector2Int placePos)
        {
            for (int i = -Dim; i <= Dim; i++)
            {
                for (int j = -Dim; j <= Dim; j++)
                {
                    if (this.greedUseData[GetLinearCoord(i, j)] == true)
                    {
                        if (!grid.tryGetCellValue(grid.GridCoordToLinearCoord(new Vector2Int(placePos.x + i, placePos.y + j))))
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Stamps the footprint without testing it first; CheckGrid is the separate test. Each
        /// occupied cell goes through tryAssignCell one at a time, then the full list of world
        /// cells goes to AssignRoadCells in a single call, so that call sees the whole footprint.
        /// </summary>
        public void AssignGrid(BoxGrid grid, Vector2Int placePos)
        {
            List<Vector2Int> AllNewGridCells = new List<Vector2Int>();
            for (int i = -Dim; i <= Dim; i++)
            {
                for (int j = -Dim; j <= Dim; j++)
                {
                    if (this.greedUseData[GetLinearCoord(i, j)] == true)
                    {
                        Vector2Int newGridCoords = new Vector2Int(placePos.x + i, placePos.y + j);
                        AllNewGridCells.Add(newGridCoords);
                        grid.tryAssignCell(grid.GridCoordToLinearCoord(newGridCoords));
                    }
                }
            }
            grid.AssignRoadCells(AllNewGridCells);
        }
        /// <summary>
        /// Builds the same x-major world cell list as AssignGrid but never calls tryAssignCell. It
        /// passes the list to VirtualPathFindSystem_AssignRoadCellsInto and returns that call's
        /// result.
        /// </summary>
        public List<Vector2Int> VirtualPathFindSystem_AssignGrid(BoxGrid grid, Vector2Int placePos)
        {
            List<Vector2Int> AllNewGridCells = new List<Vector2Int>();
            for (int i = -Dim; i <= Dim; i++)
            {
                for (int j = -Dim; j <= Dim; j++)
                {
                    if (this.greedUseData[GetLinearCoord(i, j)] == true)
                    {
                        Vector2Int newGridCoords = new Vector2Int(placePos.x + i, placePos.y + j);
                        AllNewGridCells.Add(newGridCoords);
                    }
                }
            }
            return grid.VirtualPathFindSystem_AssignRoadCellsInto(AllNewGridCells);
        }

        /// <summary>
        /// Inverse of GetLinearCoord, shifted by half a cell. Index 112 gives offset (0,0) and
        /// returns (-0.5, 0, -0.5), the lower corner of the unit square around that offset, with
        /// the grid's y offset placed on world z.
        /// </summary>
        public Vector3 GridCoordToVector3(int grindIndex)
        {
            int gy = (grindIndex / fDim) - Dim;
            int gx = (grindIndex % fDim) - Dim;
            return new Vector3(gx - 0.5f, 0.0f, gy - 0.5f);
        }
        /// <summary>
        /// Rebuilds targetMesh as one flat quad per occupied cell on the y = 0 plane, in two
        /// passes. The first pass counts occupied cells so the arrays are sized exactly; the second
        /// fills 4 vertices and 6 indices per cell.
        /// </summary>
        public void LoadGridDataIntoMesh(Mesh targetMesh)
        {
            targetMesh.Clear();
            int UsedCount = 0;
            for (int i = 0; i < this.greedUseData.Length; i++)
            {
                if (this.greedUseData[i])
                {
                    UsedCount++;
                }
            }
            Vector3[] vertexs = new Vector3[UsedCount * 4];
            int[] triangles = new int[UsedCount * 6];
            Vector3 cc;
            int vertexIndex = 0;
            int triIndex = 0;
            for (int i = 0; i < this.greedUseData.Length; i++)
            {
                if (this.greedUseData[i])
                {
                    // For a cell at offset (x,y) the vertices are v0 (x-0.5, y-0.5), v1 (x-0.5,
                    // y+0.5), v2 (x+0.5, y-0.5) and v3 (x+0.5, y+0.5) in world x and z. The
                    // triangles v0,v1,v2 and v2,v1,v3 are both clockwise seen from +Y, which Unity
                    // treats as front-facing, so each quad faces up.
                    cc = GridCoordToVector3(i);
                    vertexs[vertexIndex] = cc;
                    triangles[triIndex + 0] = vertexIndex;
                    vertexIndex++;
                    cc.z += 1.0f;
                    vertexs[vertexIndex] = cc;
                    triangles[triIndex + 4] = triangles[triIndex + 1] = vertexIndex;
                    vertexIndex++;
                    cc.z -= 1.0f;
                    cc.x += 1.0f;
                    vertexs[vertexIndex] = cc;
                    triangles[triIndex + 2] = triangles[triIndex + 3] = vertexIndex;
                    vertexIndex++;
                    cc.z += 1.0f;
                    vertexs[vertexIndex] = cc;
                    triangles[triIndex + 5] = vertexIndex;

                    triIndex += 6;
                    vertexIndex++;
                }
            }
            targetMesh.vertices = vertexs;
            targetMesh.triangles = triangles;
            // Sends the data to the GPU; passing false keeps the CPU copy, so the mesh stays
            // readable and can be rebuilt.
            targetMesh.UploadMeshData(false);
        }
        void sub_AssignCellValue()
        {
        }

        /// <summary>
        /// Returns the occupied cells shifted by placePos, in the same x-major order as CheckGrid
        /// and AssignGrid; an empty footprint gives an empty array.
        /// </summary>
        public Vector2Int[] ToGridCoords(Vector2Int placePos)
        {
            List<Vector2Int> result = new List<Vector2Int>();
            for (int i = -Dim; i <= Dim; i++)
            {
                for (int j = -Dim; j <= Dim; j++)
                {
                    if (this.greedUseData[GetLinearCoord(i, j)] == true)
                    {
                        result.Add(new Vector2Int(placePos.x + i, placePos.y + j));
                    }
                }
            }
            return result.ToArray();
        }
    }
    /// <summary>
    /// The unrotated footprint; GetRotatedData returns rotated copies and never modifies it.
    /// </summary>
    public BuildingGridData GridData = new BuildingGridData();
    public enum BuildingBuildableType
    {
        buildable,
        unbuildable,
    }
    /// <summary>
    /// Chooses how StartRotationToRealAngle picks the angle: a fixed half turn, a random 0 or 180
    /// degrees, or a random quarter turn.
    /// </summary>
    public enum BuildingStartRotation : int
    {
        rNormal,
        r180,
        r360,
    }
    /// <summary>
    /// Reorders biomeData with List.Sort using the element type's default comparer; the set of
    /// biomes does not change.
    /// </summary>
    public void SortBiomesData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(this.biomeData);
        LoadBiomeData.Sort();
        this.biomeData = LoadBiomeData.ToArray();
    }
    /// <summary>
    /// Replaces biomeData with ten fixed biomes: every biome named in these presets except water.
    /// The Load...BiomeData methods below do the same with smaller fixed sets.
    /// </summary>
    public void LoadDefaultBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.sandNearWater);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.desert);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.greenYellow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.green);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.yellowGreen);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.blackEarth);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocks);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocksWithSmallSnow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.lightSnow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.highSnow);
        this.biomeData = LoadBiomeData.ToArray();
    }
    public void LoadGreenExtendBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.greenYellow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.green);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.yellowGreen);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.blackEarth);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocks);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocksWithSmallSnow);
        this.biomeData = LoadBiomeData.ToArray();
    }
    public void LoadSnowBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocksWithSmallSnow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.lightSnow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.highSnow);
        this.biomeData = LoadBiomeData.ToArray();
    }
    public void LoadWaterBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.water);
        this.biomeData = LoadBiomeData.ToArray();
    }
    public void LoadSandBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.sandNearWater);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.desert);
        this.biomeData = LoadBiomeData.ToArray();
    }
    public void LoadRocksBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocks);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.rocksWithSmallSnow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.lightSnow);
        this.biomeData = LoadBiomeData.ToArray();
    }
    public void LoadGreenBiomeData()
    {
        List<GroundColorizator.BiomeDataItem.BiomeData> LoadBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>(32);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.greenYellow);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.green);
        LoadBiomeData.Add(GroundColorizator.BiomeDataItem.BiomeData.yellowGreen);
        this.biomeData = LoadBiomeData.ToArray();
    }
    /// <summary>
    /// Paints ImagesArray in order with the colours GetBiomeColorsMatch gives for each own biome,
    /// then sets every remaining image to Color.clear. A null filter lets every biome through.
    /// Example: biome A yields 2 colours, B is filtered out and C yields 1, with 5 images: images
    /// 0-1 get A, 2 gets C, and 3-4 are cleared. ImagesArray must hold at least as many images as
    /// colours produced, because curImageIndex has no bound.
    /// </summary>
    public void LoadBiomesColorIntoImages(GroundColorizator colorizator, List<GroundColorizator.BiomeDataItem.BiomeData> lastGroundBiomeDataToMatch, List<Image> ImagesArray)
    {
        List<Color> BufferBiomeData = new List<Color>();
        int curImageIndex = 0;
        for (int i = 0; i < this.biomeData.Length; i++)
        {
            // Cleared for each biome so a filtered-out biome adds nothing instead of repeating the
            // previous biome's colours.
            BufferBiomeData.Clear();
            if (lastGroundBiomeDataToMatch == null || lastGroundBiomeDataToMatch.Contains(this.biomeData[i]))
            {
                colorizator.GetBiomeColorsMatch(ref BufferBiomeData, this.biomeData[i]);
            }
            for (int j = 0; j < BufferBiomeData.Count; j++)
            {
                ImagesArray[curImageIndex].color = BufferBiomeData[j];
                curImageIndex++;
            }
        }
        while (curImageIndex < ImagesArray.Count)
        {
            ImagesArray[curImageIndex].color = Color.clear;
            curImageIndex++;
        }
    }
    /// <summary>
    /// With biome locking off, every building matches. Otherwise it returns true as soon as one
    /// world biome appears in biomeData, and false if either list is empty.
    /// </summary>
    public bool HasMatchBiomes(GroundColorizator.BiomeDataItem.BiomeData[] CurrentWorldBiomesList)
    {
        if (!MainGameDataController.sIsBiomeLockingMode())
            return true;
        for (int i = 0; i < CurrentWorldBiomesList.Length; i++)
        {
            for (int j = 0; j < this.biomeData.Length; j++)
            {
                if (CurrentWorldBiomesList[i] == this.biomeData[j])
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Plain membership test that ignores locking mode; an empty biomeData never allows building.
    /// </summary>
    public bool IsCanBuildOnThisBiome(GroundColorizator.BiomeDataItem.BiomeData targetBiomeData)
    {
        for (int i = 0; i < this.biomeData.Length; i++)
        {
            if (this.biomeData[i] == targetBiomeData)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Reports whether the road rule is met: true whenever MustBeRoadConnected is false, otherwise
    /// the current connection state.
    /// </summary>
    public bool IsWeNeedRoadConnection(bool IsWeRoadConnectedNow)
    {
        return MustBeRoadConnected ? IsWeRoadConnectedNow : true;
    }
    /// <summary>
    /// Inputs for the Test2 debug helper.
    /// </summary>
    public int indexToRotate;
    public BuildingObject another;
    /// <summary>
    /// Picks a starting angle in degrees from buildingPossibleRotations and adds the matching
    /// number of quarter turns to rotationIndex, so the angle always equals the added steps times
    /// 90. rNormal and any unlisted value give 180 degrees and +2.
    /// </summary>
    public float StartRotationToRealAngle(ref int rotationIndex)
    {
        switch (this.buildingPossibleRotations)
        {
            case BuildingStartRotation.rNormal:
                rotationIndex += 2;
                return 180.0f;
            case BuildingStartRotation.r180:
                {
                    // Random.value spans 0..1, so it rounds to 0 or 1. A 1 is stored as 2 quarter
                    // turns so the index stays in step with the 180 degree angle.
                    int randomRot = Mathf.RoundToInt(UnityEngine.Random.value);
                    float realAngle = randomRot * 180.0f;
                    if (randomRot > 0)
                        randomRot = 2;
                    rotationIndex += randomRot;
                    return realAngle;
                }
            case BuildingStartRotation.r360:
                {
                    // The float Range(0,4) can return 4, so rounding gives 0 to 4. A 4 means 360
                    // degrees and +4 steps, which GetRotatedData treats as no turn. Results 0 and
                    // 4 each cover only a half-unit interval, so each is about half as likely as
                    // 1, 2 or 3.
                    int randomRot = Mathf.RoundToInt(UnityEngine.Random.Range(0.0f, 4.0f));
                    float realAngle = randomRot * 90.0f;
                    rotationIndex += randomRot;
                    return realAngle;
                }

        }
        rotationIndex += 2;
        return 180.0f;
    }
    /// <summary>
    /// Makes the same choice as StartRotationToRealAngle but overwrites rotationIndex instead of
    /// adding to it, leaving the absolute step count 0..4.
    /// </summary>
    public float StartRotationToRealAngleFMode(ref int rotationIndex)
    {
        switch (this.buildingPossibleRotations)
        {
            case BuildingStartRotation.rNormal:
                rotationIndex = 2;
                return 180.0f;
            case BuildingStartRotation.r180:
                {
                    int randomRot = Mathf.RoundToInt(UnityEngine.Random.value);
                    float realAngle = randomRot * 180.0f;
                    if (randomRot > 0)
                        randomRot = 2;
                    rotationIndex = randomRot;
                    return realAngle;
                }
            case BuildingStartRotation.r360:
                {
                    int randomRot = Mathf.RoundToInt(UnityEngine.Random.Range(0.0f, 4.0f));
                    float realAngle = randomRot * 90.0f;
                    rotationIndex = randomRot;
                    return realAngle;
                }

        }
        rotationIndex = 2;
        return 180.0f;
    }

    [Header("Ww")]
    public bool IsWw;
    public Vector3 WwPlaceLocation;
    /// <summary>
    /// Spawns one prefab under InstantiatedBuildingsRootNode.Root(). An itemIndex of -1 picks a
    /// random index in 0..Length-1, because the int Range excludes its upper bound; any other value
    /// is clamped, so 5 with three prefabs uses index 2 and -3 uses 0. BuildingPrefabs must not be
    /// empty.
    /// </summary>
    public GameObject Instantiate(int itemIndex)
    {
        if (itemIndex == -1)
        {
            itemIndex = UnityEngine.Random.Range(0, BuildingPrefabs.Length);
        }
        else
        {
            itemIndex = Mathf.Clamp(itemIndex, 0, BuildingPrefabs.Length - 1);
        }
        // With two arguments this resolves to the inherited UnityEngine.Object.Instantiate, not to
        // this one-argument method.
        GameObject Result = Instantiate(BuildingPrefabs[itemIndex], InstantiatedBuildingsRootNode.Root());
        // Sets only the root object's layer; child objects keep their own layers.
        Result.layer = GlobalConst.GetBuildingsObjectsID();
        return Result;
    }
    /// <summary>
    /// Returns the reactValue of the first entry whose reactObj is target, or 0 when none matches;
    /// any later duplicates are ignored.
    /// </summary>
    public int GetReactValue(BuildingObject target)
    {
        for (int i = 0; i < this.reactions.Count; i++)
        {
            if (this.reactions[i].reactObj == target)
                return this.reactions[i].reactValue;
        }
        return 0;
    }
    public void tryUpdateReactionValue(int reactionValue, BuildingObject target)
    {
        for (int i = 0; i < this.reactions.Count; i++)
        {
            if (this.reactions[i].reactObj == target)
            {
                // BuildingReaction is a struct and the list indexer returns a copy, so the copy is
                // edited and stored back. Assigning reactValue on this.reactions[i] directly would
                // not compile.
                BuildingReaction nr = this.reactions[i];
                nr.reactValue = reactionValue;
                this.reactions[i] = nr;
                return;
            }
        }
        //get this path when we cant found any way to update...
        BuildingReaction r = new BuildingReaction();
        r.reactObj = target;
        r.reactValue = reactionValue;
        // Reached only when no entry matches, so a single call never creates a duplicate for
        // target.
        this.reactions.Add(r);
    }
    /// <summary>
    /// Creates the wrapper from LName on the first call and returns it converted to string. Later
    /// edits to LName are not picked up while the cached wrapper exists.
    /// </summary>
    public string GetNameLang()
    {
        if (this.NameLang == null)
            this.NameLang = new GlobalConst.GlobalLocalizedString_AutoRelang(LName);
        return this.NameLang;
    }
    /// <summary>
    /// Debug dump that logs each offset and its linear index in x-major order, 225 lines.
    /// </summary>
    public void Test0()
    {
        for (int i = -Dim; i <= Dim; i++)
        {
            for (int j = -Dim; j <= Dim; j++)
            {
                Debug.Log(i.ToString() + " : " + j.ToString() + " = " + GridData.GetLinearCoord(i, j));
            }
        }
    }
    /// <summary>
    /// Debug dump of the occupied flag for every offset.
    /// </summary>
    public void Test1()
    {
        for (int i = -Dim; i <= Dim; i++)
        {
            for (int j = -Dim; j <= Dim; j++)
            {
                Debug.Log(i.ToString() + " : " + j.ToString() + " = " + GridData.GetUseDataByCoord(i, j));
            }
        }
    }
    /// <summary>
    /// Writes this footprint, turned by indexToRotate, into another's GridData; another must be
    /// assigned.
    /// </summary>
    public void Test2()
    {
        another.GridData = GridData.GetRotatedData(indexToRotate);
    }
    public string TriggerAch = string.Empty;
    [Header("Steam")]
    public string TriggerStat = string.Empty;
    /// <summary>
    /// Increments TriggerStat when it is set, and also fires TriggerAch for IsWw buildings; an
    /// empty string skips the matching call.
    /// </summary>
    public void DoTriggerStat()
    {
        if (this.TriggerStat.Length > 0)
        {
            SteamClient.scTriggerStatINC(this.TriggerStat);
        }
        if (this.IsWw && this.TriggerAch.Length > 0)
        {
            SteamClient.scTriggerAchievement(this.TriggerAch);
        }
    }
    /// <summary>
    /// Fires TriggerAch only when IsWw is false, so a given asset's achievement fires from exactly
    /// one of this method and DoTriggerStat.
    /// </summary>
    public void DoTriggerReceived()
    {
        if (!this.IsWw && this.TriggerAch.Length > 0)
        {
            SteamClient.scTriggerAchievement(this.TriggerAch);
        }
    }
}
