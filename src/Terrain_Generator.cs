/*
 * Builds a procedural island world out of plateau prefabs and then fills it with plants, water,
 * grid, camera bounds, effects and sounds. The GenerateTerrain coroutine clears the previous
 * world, seeds UnityEngine.Random, and places one enlarged central plateau. It then grows more
 * plateaus outward by casting rays down along directions stored on plateaus that already exist.
 * Every plateau is recorded in terrainItems, which the planting, water, effects and sound steps
 * all read. Because UpdateWaterPlane produces GroundExtents, the grid, camera, zero-level box and
 * effects steps must run after it. The random state is saved and restored around yielded frames,
 * so a given seed keeps producing the same draw sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CompleteProject;

public class Terrain_Generator : MonoBehaviour
{
    /// <summary>
    /// Holds the seed of the most recent GenerateTerrain run. The field is only written and shown
    /// in the inspector.
    /// </summary>
    [ReadOnly]
    public int terrainSeed;
        
    /// <summary>
    /// Holds the distinct biomes of the generated plateaus. It is replaced wholesale near the end
    /// of each GenerateTerrain run.
    /// </summary>
    [HideInInspector]
    public List<GroundColorizator.BiomeDataItem.BiomeData> WorldBiomesListData = new List<GroundColorizator.BiomeDataItem.BiomeData>();
    /// <summary>
    /// Test and GenerateTerrainSeed set this to false before they start a run, and GenerateTerrain
    /// sets it to true once every generation step has finished.
    /// </summary>
    [ReadOnly]
    public bool isTerrainGeneratedOk;


    /// <summary>
    /// Holds one entry per plateau in creation order. Index 0 is the central plateau until
    /// GeneratePlants shuffles the list.
    /// </summary>
    public List<TerrainGeneratorItem> terrainItems = new List<TerrainGeneratorItem>();
    /// <summary>
    /// Serves as the prefab pool for plateaus. Every BlocksStyle value currently resolves to this
    /// array.
    /// </summary>
    public GameObject[] NormalBaseBlocks;

    public MaterialSkinsSystem materialSkinsSystem;

    /// <summary>
    /// Sets the horizontal scale range for sub-island plateaus. The central plateau uses this range
    /// multiplied by 1.5.
    /// </summary>
    public Vector2 TestMinMax = new Vector2(20, 30);
    /// <summary>
    /// Caps the number of passes of the sub-island loop. A pass that finds no free direction still
    /// counts, so fewer islands than this can appear.
    /// </summary>
    public int TestSubIlandsLimit = 6;

    /// <summary>
    /// Gives the probability that a new island takes its height from the
    /// GetRandomAboveWaterBiomeHeight(-3, 2) overload rather than the parameterless one.
    /// </summary>
    [Range(0,1)]
    public float testNearBiomeRandomChance = 0.33f;

    /// <summary>
    /// Counts down the number of direction picks that are still forced onto terrainItems[0].
    /// GenerateTerrain sets it, and ExtractRandomTraceDirection decrements it on every try.
    /// </summary>
    private int minimalNearCountInput;

    /// <summary>
    /// Keeps a reference to the first plateau. It stays valid after the shuffle and is used for the
    /// water origin, the fake water and the camera position.
    /// </summary>
    private TerrainGeneratorItem CentralTerrainItem;


    /// <summary>
    /// CrossCheckPlanters wires these four lists together, and GeneratePlants runs them in the
    /// order rocks, trees, grass, small stones.
    /// </summary>
    public List<TerrainGenerator_PlanterItem> RocksPlanters = new List<TerrainGenerator_PlanterItem>();
    public List<TerrainGenerator_PlanterItem> TreesPlanters = new List<TerrainGenerator_PlanterItem>();
    public List<TerrainGenerator_PlanterItem> GrassPlanters = new List<TerrainGenerator_PlanterItem>();
    public List<TerrainGenerator_PlanterItem> Stones_SmallPlanters = new List<TerrainGenerator_PlanterItem>();



    /// <summary>
    /// Lists the per-biome ambient clips that GenerateSounds looks up.
    /// </summary>
    public List<TerrainBiome_SoundItem> BiomeSounds = new List<TerrainBiome_SoundItem>();


    [Header("Test")]
    public Transform testParent;

    public int testRandomSeed;
    public Vector3 TestBaseTerrainVector;

    public GroundColorizator TestHeightManager;

    public GameObject CloudsFx;

    /// <summary>
    /// Sets the roll threshold for snow. ExtractFXInBiome compares Random.value against it with
    /// &lt;=.
    /// </summary>
    [Range(0, 1)]
    public float SnowChance = 0.8f;
    public List<TerrainGenerator_PlanterFxItem> SnowFx = new List<TerrainGenerator_PlanterFxItem>();

    [Range(0, 1)]
    public float RainChance = 0.7f;
    public List<TerrainGenerator_PlanterFxItem> RainFx = new List<TerrainGenerator_PlanterFxItem>();

    [Range(0, 1)]
    public float SandChance = 1f;
    public List<TerrainGenerator_PlanterFxItem> SandFx = new List<TerrainGenerator_PlanterFxItem>();

    public Transform SnowParent;
    public Transform RainParent;
    public Transform SandParent;

    public Transform TerrainBiomeSoundParent;
    public GameObject TerrainBiomeSoundPrefab;

    public GameObject TerrainSoundPrefab;


    public Transform TerrainRoadsParent;

    public GameObject WaterPlane;
    public GameObject WaterPlanePref;
    public GameObject FakeWaterPlane;

    /// <summary>
    /// The grid, its visualizer and the human octree are all sized from the full terrain bounds in
    /// GenerateGrid.
    /// </summary>
    public BoxGrid boxGrid;
    public BoxGreedVisualizer GridVisualizer;
    public Humans_OctaTree humansOctaTree;
    /// <summary>
    /// Holds the combined renderer bounds of every plateau, set from UpdateWaterPlane's result.
    /// GenerateFx, AssignCamera, UpdateZeroLevelBox and OnDrawGizmos read it.
    /// </summary>
    public Bounds GroundExtents;


    public GameObject CameraController;

    public GameObject ZeroLevelBox;

    public FoliageController foliageController;

    public BuildingsCardsController buildingsCardsController;

    public BirdsSpawner birdsSpawner;

    public UI_BuildingInfo buildingInfoController;

    public UI_BuildingErrorInfo buildingErrorInfoController;

    public ScreenClouds screenClouds;

    public BuildingBatcherInstance buildingBatcherInstance;

    /// <summary>
    /// Selects the plateau prefab pool in GenerateTerrain. All three values currently pick
    /// NormalBaseBlocks.
    /// </summary>
    public enum BlocksStyle { normal, cube, hex }

    /// <summary>
    /// Rebuilds the whole world from the seed. In play mode it spreads the work over several frames
    /// behind the screen clouds. In edit mode every yield is skipped, so one MoveNext call runs the
    /// entire body.
    /// </summary>
    public IEnumerator GenerateTerrain(int minimalNearCount, Transform parent, int randomSeed, Vector3 baseTerrainVector, Vector2 MinMax, GroundColorizator heightManager, BlocksStyle blocksStyle, int SubIlandsLimit, float NearBiomeRandomChance, bool EditorModeIgnoreAnotherGenerations = false)
    {
        // Waits one frame, fades the clouds in, and then waits until they fully cover the screen,
        // so the player never sees the teardown and rebuild.
        if (Application.isPlaying)
        {
            yield return null;

            screenClouds.EaseIn();

            while(screenClouds.isInCloudsState == false)
            {
                yield return null;
            }
        }

        // Empties the static roots that belong to the previous world before any new objects are
        // spawned.
        CompleteProject.InstantiatedCoinSpawnersRootNode.sClearAllChilds();

        CompleteProject.InstantiatedBuildingsRootNode.sClearAllChilds();

        BuildingCoreObjects_Collector.sClearAllChilds();

        TerrainRoads_Root.sClearAllChilds();

        #region Delete previous spawned items
        // Gathers the children into a list first and destroys them afterwards, because destroying
        // while enumerating a Transform would change the collection being walked.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in testParent.transform) children.Add(child.gameObject);
        foreach (Transform child in SnowParent) children.Add(child.gameObject);
        foreach (Transform child in RainParent) children.Add(child.gameObject);
        foreach (Transform child in SandParent) children.Add(child.gameObject);

        foreach (Transform child in TerrainBiomeSoundParent) children.Add(child.gameObject);

        foreach (Transform child in TerrainRoadsParent) children.Add(child.gameObject);

        foreach (Transform child in buildingBatcherInstance.transform) children.Add(child.gameObject);

        // Both reset calls run before the batcher's children are destroyed.
        buildingBatcherInstance.PrepareReset();
        TerrainRoads_Root.sPrepareReset();
            
        // Destroy is deferred to the end of the frame in play mode. Outside play mode only
        // DestroyImmediate is allowed.
        if (Application.isPlaying)
        {
            children.ForEach(child => Destroy(child));
        }
        else
        {
            children.ForEach(child => DestroyImmediate(child));
        }
        #endregion


        GameObject[] targetBlocksStyle = null;

        terrainItems.Clear();

        minimalNearCountInput = minimalNearCount;

        // Every case assigns the same array, so the style only matters if the cases are changed.
        switch (blocksStyle)
        {
            case BlocksStyle.normal:
                targetBlocksStyle = NormalBaseBlocks;
            break;

            case BlocksStyle.cube:
                targetBlocksStyle = NormalBaseBlocks;
            break;

            case BlocksStyle.hex:
                targetBlocksStyle = NormalBaseBlocks;
            break;
        }

        // Stops generation when the selected prefab pool is missing or empty, since
        // GenerateTerrainPlateau indexes into it.
        if (targetBlocksStyle == null || targetBlocksStyle.Length == 0)
            throw new Exception("Inconsistent target world style");


        if (Application.isPlaying)
        {
            yield return null; // give editor chanse to reset go objects
        }


        //**** TERRAIN GENERATION START **** // 
        UnityEngine.Random.InitState(randomSeed);
        terrainSeed = randomSeed;

        // internal settins
        int TragetPrefabsLenForRND = targetBlocksStyle.Length;

        // base pro Vector
        baseTerrainVector.y = heightManager.GetRandomAboveWaterBiomeHeight();

        // Counts loop passes, not islands built. It rises both on a successful island and when no
        // direction could be extracted, which keeps the loop finite.
        int SubIlansCount = 0;


        // Enlarges the central plateau's scale range. For example, (20, 30) becomes (30, 45).
        Vector2 FirslIlandMinMax = MinMax;
        FirslIlandMinMax.Scale(new Vector2(1.5f, 1.5f));

        int TraceRayLayerMask = LayerMask.GetMask("T_Ground");

        // prepare stop point 
        {
             // The returned vector can differ horizontally from the input after overlap nudging,
             // and it is stored as the plateau's Center.
             baseTerrainVector = GenerateTerrainPlateau(parent, baseTerrainVector, int.MinValue, FirslIlandMinMax, heightManager, targetBlocksStyle, TragetPrefabsLenForRND, out GameObject GO, out Vector3 ScaleForPlateau, out Terrain_GeneratorHandle TGH, TraceRayLayerMask);

            // Passing 6 gives the central plateau six outward search directions.
            terrainItems.Add(new TerrainGeneratorItem(GO, baseTerrainVector, new Vector2(ScaleForPlateau.x, ScaleForPlateau.y), TGH, 6));

            CentralTerrainItem = terrainItems[0];
        }


        // Sets up a downward probe that starts at 1.5 times Max and reaches 2 times (Max − Min).
        // With Min 0 and Max 10, it starts at 15 and reaches down to −5.
        Ray TraceRay = new Ray(new Vector3(0, 0, 0), new Vector3(0, -1, 0));
        float TraceRayDistanceMax = (heightManager.Max - heightManager.Min) * 2;
        float TraceRayOriginHeight = (heightManager.Max) * 1.5f;


        Vector3 findDirectionVec = Vector3.zero;

        float WaterLevel = heightManager.GetWaterLevel();

        // Each pass picks a direction from some plateau and walks outward along it until an island
        // is placed or another plateau blocks the way.
        while (SubIlansCount < SubIlandsLimit)
        {
            // A direction is removed from its plateau when picked, so no direction is explored
            // twice.
            if (ExtractRandomTraceDirection(out findDirectionVec, out TerrainGeneratorItem generatorItem))
            {
                Vector3 scaledDir = new Vector3(findDirectionVec.x, 0, findDirectionVec.z);
                // Sets the step length to the midpoint of the plateau's two horizontal scales.
                // Size (24, 28) gives a step of 26.
                float traceStemp = Mathf.Lerp(generatorItem.Size.x, generatorItem.Size.y, 0.5f);
                int traceIterator = 1;
                bool findTryes = true;

                while (findTryes == true)
                {
                    Vector3 tacePointShift = scaledDir;
                    // Each retry moves the probe half a step further out: iterator 1 gives 1.0
                    // step, 2 gives 1.5, and 3 gives 2.0. With a step of 26, the probes land at
                    // 26, 39 and 52 units from the center.
                    float globalTraceCoof = traceStemp * (traceIterator * 0.5f + 0.5f);

                    tacePointShift.x *= globalTraceCoof;
                    tacePointShift.z *= globalTraceCoof;

                    TraceRay.origin = new Vector3(generatorItem.Center.x, TraceRayOriginHeight, generatorItem.Center.z) + tacePointShift;

                    bool tryToGenerateAnIsland = true;

                    // A hit on a different plateau abandons this direction. A hit on the source
                    // plateau above its Center.y means the probe is still over its top, so it
                    // steps further. A hit below Center.y, or no hit at all, marks a spot where an
                    // island can go.
                    if (Physics.Raycast(TraceRay, out RaycastHit hitPoint, TraceRayDistanceMax, TraceRayLayerMask))
                    {
                        tryToGenerateAnIsland = false;

                        if (hitPoint.transform.gameObject == generatorItem.gameObject)
                        {
                            if (hitPoint.point.y < generatorItem.Center.y)
                                tryToGenerateAnIsland = true;
                            else
                            { 
                                traceIterator++;
                                continue;
                            }
                        } else
                        {
                            findTryes = false;
                            break;
                        }
                    }


                    if (tryToGenerateAnIsland)
                    {
                        // The probe's x and z become the new island's position, and its y is then
                        // replaced by a biome height.
                        baseTerrainVector = TraceRay.origin;

                        bool nearBiomeCheck = UnityEngine.Random.value < NearBiomeRandomChance;

                        if (nearBiomeCheck == false)
                        {
                            baseTerrainVector.y = heightManager.GetRandomAboveWaterBiomeHeight();
                        } else
                        {
                            baseTerrainVector.y = heightManager.GetRandomAboveWaterBiomeHeight(-3, 2);
                        }


                        // Passes the source plateau's biome index along, and the new plateau is
                        // built at the chosen point.
                        baseTerrainVector = GenerateTerrainPlateau(parent, baseTerrainVector, generatorItem.generatorHandle.BiomeIndex, MinMax, heightManager, targetBlocksStyle, TragetPrefabsLenForRND, out GameObject GO, out Vector3 ScaleForPlateau, out Terrain_GeneratorHandle TGH, TraceRayLayerMask);

                        terrainItems.Add(new TerrainGeneratorItem(GO, baseTerrainVector, new Vector2(ScaleForPlateau.x, ScaleForPlateau.y), TGH, 6));

                        SubIlansCount++;

                        findTryes = false;
                    }
                }
            }
            else
            {
                // No plateau offered a free direction within the try limit. The pass is counted
                // anyway so the loop still ends.
                SubIlansCount++;
            }
        }


        Bounds FullTerrainBounds = new Bounds();

        if (EditorModeIgnoreAnotherGenerations == false)
        {
            // GeneratePlants shuffles terrainItems, so every step after it, including the biome
            // list below, sees plateaus in shuffled order.
            GeneratePlants(heightManager);

            // GroundExtents must be assigned here, before GenerateGrid, AssignCamera,
            // UpdateZeroLevelBox and GenerateFx, because they read it.
            FullTerrainBounds = UpdateWaterPlane(heightManager);

            GroundExtents = FullTerrainBounds;

            GenerateGrid(FullTerrainBounds);

            AssignCamera();

            UpdateZeroLevelBox(heightManager);

            // Effects run before sounds. Effects can claim a plateau's single sound slot, and
            // GenerateSounds then skips that plateau.
            GenerateFx(heightManager);

            GenerateSounds(heightManager);
            
        }

        // Collects each plateau's biome once, using List.Contains to skip biomes already added.
        // The list order follows terrainItems.
        List<GroundColorizator.BiomeDataItem.BiomeData> CurrentWorldBiomesList = new List<GroundColorizator.BiomeDataItem.BiomeData>();
                
        for (int i = 0; i < terrainItems.Count; i++)
        {
            var needBiome = heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex);

            if (CurrentWorldBiomesList.Contains(needBiome) == false)
            {
                CurrentWorldBiomesList.Add(needBiome);
            }
        }

        WorldBiomesListData = CurrentWorldBiomesList;


        if (EditorModeIgnoreAnotherGenerations == false)
        {
            materialSkinsSystem.CurrentWorldBiomesList = CurrentWorldBiomesList;
            materialSkinsSystem.GenerateBiomesData();
        }


        // Captures the random state before yielding a frame and restores it afterwards. Other code
        // that draws from UnityEngine.Random during that frame therefore cannot shift what
        // ReInitController and later steps receive.
        var rndGeneratorState = UnityEngine.Random.state;



        if (Application.isPlaying)
        {
            yield return null;
        }


        if (EditorModeIgnoreAnotherGenerations == false)
        {
            UnityEngine.Random.state = rndGeneratorState;

            foliageController.ReInitController();

            // Captures the state again after the foliage reinit, so the draws after the next yield
            // continue exactly where the foliage left off.
            rndGeneratorState = UnityEngine.Random.state;
        }

        if (Application.isPlaying)
        {
            yield return null;
        }

        UnityEngine.Random.state = rndGeneratorState;




        if (EditorModeIgnoreAnotherGenerations == false)
        {
            
            // Passes the biome list on to the UI and building systems, and starts birds within the
            // full terrain bounds.
            buildingsCardsController.UpdateCardsAfterTerrainGeneration(CurrentWorldBiomesList.ToArray());

            buildingInfoController.UpdateAfterTerrainGeneration(CurrentWorldBiomesList);

            buildingErrorInfoController.UpdateAfterTerrainGeneration(CurrentWorldBiomesList);

            birdsSpawner.StartSpawningBirds(FullTerrainBounds);
        }


        isTerrainGeneratedOk = true;

        //**** TERRAIN GENERATION END **** // 


        if (Application.isPlaying)
        {
            // Fades the clouds out only after all generation work is done.
            screenClouds.EaseOut();
        }


        buildingBatcherInstance.EnableBatching();

    }


    /// <summary>
    /// Returns a random unused direction and the plateau that owns it, making up to 13 tries. The
    /// first minimalNearCountInput tries across the whole run are forced onto terrainItems[0], so
    /// the earliest islands ring the central plateau. That counter still decrements when the
    /// central plateau has no directions left. The method returns false only when all 13 tries land
    /// on plateaus whose directions are used up.
    /// </summary>
    bool ExtractRandomTraceDirection(out Vector3 findDirectionVec, out TerrainGeneratorItem generatorItem)
    {
        findDirectionVec = Vector3.zero;
        generatorItem = null;

        int iterationLimit = 13;
        int rndIslandIndex = 0;

        for (; iterationLimit > 0 ; iterationLimit--)
        {
            if (minimalNearCountInput > 0)
            {
                minimalNearCountInput--;

                rndIslandIndex = 0;
            } else
            {
                // Random.Range with int arguments excludes the maximum, so any existing plateau
                // can be chosen.
                rndIslandIndex = UnityEngine.Random.Range(0, terrainItems.Count);
            }

            var iter_generatorItem = terrainItems[rndIslandIndex];

            if (iter_generatorItem.FindDirections.Count > 0)
            {
                // Picks one remaining direction at random and removes it, so each plateau offers
                // at most six directions over the run.
                int iter_for_removal = UnityEngine.Random.Range(0, iter_generatorItem.FindDirections.Count);

                findDirectionVec = iter_generatorItem.FindDirections[iter_for_removal];

                iter_generatorItem.FindDirections.RemoveAt(iter_for_removal);

                generatorItem = iter_generatorItem;

                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Spawns one plateau prefab at the given spot and scales it. It then nudges the plateau
    /// sideways until the downward ray from its base point hits the plateau itself or nothing. It
    /// returns the possibly shifted biome vector.
    /// </summary>
    static Vector3 GenerateTerrainPlateau(Transform parent, Vector3 baseTerrainVector, int InputBiomeIndex, Vector2 MinMax, GroundColorizator heightManager, GameObject[] targetBlocksStyle, int TragetPrefabsLenForRND, out GameObject GO, out Vector3 ScaleForPlateau, out Terrain_GeneratorHandle TGH, int GroundlayerMask)
    {
        baseTerrainVector = heightManager.WorldVectorToBiomeVector(baseTerrainVector);

        // Draws a prefab index from the whole array. The Length argument is passed separately as
        // TragetPrefabsLenForRND.
        GameObject prefab = targetBlocksStyle[UnityEngine.Random.Range(0, TragetPrefabsLenForRND)];

        GO = Instantiate(prefab, parent);

        Vector3 pos = baseTerrainVector;

        // The pivot always sits at the lowest biome height. The plateau's visible height comes
        // from its Z scale set below.
        pos.y = heightManager.Min;
        GO.transform.position = pos;

        // The −90 degree X rotation turns the model's Z axis to world up. The random Z angle
        // therefore spins the plateau about the vertical.
        GO.transform.rotation = Quaternion.Euler(-90, 0, UnityEngine.Random.Range(0f,360f));

        // scale coofs
        {
            ScaleForPlateau = new Vector3(1f, 1f, 1f);

            float YScaleCoof = heightManager.GetBiomeVectorScale(baseTerrainVector.y);

            // Sets the horizontal scale per axis to BaseScale plus up to 20 percent of the range.
            // With MinMax (20, 30), Delta is 2, and a BaseScale of 25 yields each axis in [25,
            // 27].
            float Delta = (MinMax.y - MinMax.x) * 0.2f;
            float BaseScale = Mathf.Lerp(MinMax.x, MinMax.y, UnityEngine.Random.value);

            // The X and Y scales are the horizontal footprint that TerrainGeneratorItem stores as
            // Size. The Z scale, taken from the biome height, sets the height.
            ScaleForPlateau.Scale(new Vector3(BaseScale + UnityEngine.Random.value * Delta, BaseScale + UnityEngine.Random.value * Delta, YScaleCoof));

            GO.transform.localScale = ScaleForPlateau;
        }

        TGH = GO.AddComponent<Terrain_GeneratorHandle>();

        // Derives the plateau's biome from its biome height, not from InputBiomeIndex.
        TGH.SetIndex( heightManager.GetBiomeIndexByHeight(baseTerrainVector.y));

        // Casts from Max above the base point straight down over Max − Min, so it reaches the top
        // of whatever stands there.
        Ray TraceRay = new Ray(new Vector3(baseTerrainVector.x, baseTerrainVector.y + heightManager.Max, baseTerrainVector.z), new Vector3(0, -1, 0));

        RaycastHit hitPoint;

        float TraceRayDistance = heightManager.Max - heightManager.Min;

        // Allows at most 20 nudges. Each nudge moves 1 unit horizontally directly away from the
        // pivot of the plateau that was hit. If both pivots share x and z, the normalized shift is
        // zero, and the try is spent without moving.
        int SoftLockController = 20;
        while (SoftLockController > 0)
        {
            if (Physics.Raycast(TraceRay, out hitPoint, TraceRayDistance, GroundlayerMask))
            {
                if (hitPoint.transform.gameObject != GO)
                {
                    Vector3 ShiftVec = GO.transform.position - hitPoint.transform.position;

                    ShiftVec.y = 0f;
                    ShiftVec.Normalize();

                    baseTerrainVector += ShiftVec;

                    SoftLockController--;



                    pos = baseTerrainVector;
                    pos.y = heightManager.Min;
                    GO.transform.position = pos;
                } else
                {
                    break;
                }
            } else
            {
                break;
            }
        }

        return baseTerrainVector;
    }


    /// <summary>
    /// Performs an in-place Fisher–Yates shuffle. Range(i, len) can return i itself, so an item may
    /// stay in place. Lists with 0 or 1 items are left unchanged.
    /// </summary>
    void ShuffleTerrainItems()
    {
        int terrainItemsLen = terrainItems.Count;

        int PlateauShuffleCount = terrainItemsLen - 1;

        for ( int i = 0; i < PlateauShuffleCount; i++)
        {
            int rnd = UnityEngine.Random.Range(i, terrainItemsLen);

            TerrainGeneratorItem temp = terrainItems[i];

            terrainItems[i] = terrainItems[rnd];

            terrainItems[rnd] = temp;
        }
    }


    /// <summary>
    /// Regenerates using the test fields and always forces 3 picks onto the central plateau. In
    /// play mode the coroutine ignores EditorModeIgnoreAnotherGenerations and runs with the default
    /// false.
    /// </summary>
    public void Test(bool changeSeed
        , bool EditorModeIgnoreAnotherGenerations = false
        )
    {
        isTerrainGeneratedOk = false;

        if (changeSeed)
        {
            // Advancing the seed by one gives a new world on every call with changeSeed set.
            testRandomSeed = testRandomSeed + 1;
        }

        if (Application.isPlaying)
        {
            StartCoroutine(GenerateTerrain(3, testParent, testRandomSeed, TestBaseTerrainVector, TestMinMax, TestHeightManager, BlocksStyle.normal, TestSubIlandsLimit, testNearBiomeRandomChance));
        }
        else
        {
            var enumUtil = GenerateTerrain(3, testParent, testRandomSeed, TestBaseTerrainVector, TestMinMax, TestHeightManager, BlocksStyle.normal, TestSubIlandsLimit, testNearBiomeRandomChance, EditorModeIgnoreAnotherGenerations);
            // A single MoveNext runs the whole generation outside play mode, because every yield
            // in GenerateTerrain sits behind an Application.isPlaying check.
            enumUtil.MoveNext();
        }
    }



    /// <summary>
    /// Runs a generation with an explicit seed and island-pass limit, and it overwrites the test
    /// fields to do so.
    /// </summary>
    public void GenerateTerrainSeed(int seed, int subIlandsCount)
    {
        TestSubIlandsLimit = subIlandsCount;

        isTerrainGeneratedOk = false;

        testRandomSeed = seed;

        Test(false);
    }

    // Planting section
    #region 

    public List<TerrainGenerator_PlanterItem> GetGeneratorsAssignableForBiomeType(List<TerrainGenerator_PlanterItem> Planters, GroundColorizator.BiomeDataItem.BiomeData reqBiomeData)
    {
        // Scans from the end of Planters and returns a one-element list holding the first planter
        // found that lists reqBiomeData. It returns null when no planter matches, which callers
        // check before indexing.
        List<TerrainGenerator_PlanterItem> result = new List<TerrainGenerator_PlanterItem>();

        for (int i = Planters.Count - 1; i >= 0; i--)
        {
            for (int j = Planters[i].biomeData.Length - 1; j >= 0; j--)
            {
                if (Planters[i].biomeData[j] == reqBiomeData)
                {
                    result.Add(Planters[i]);
                    return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Rebuilds each planter's neighbor list from scratch. A rock gets every earlier rock. A tree
    /// gets every rock and every earlier tree. A grass planter gets every rock. Small stones get no
    /// neighbors. These links follow the order in which GeneratePlants runs the planters.
    /// </summary>
    public void CrossCheckPlanters()
    {
        for (int i = 0; i < RocksPlanters.Count; i++)
        {
            RocksPlanters[i].Planter.neighborsToCheckBounds.Clear();

            RocksPlanters[i].Planter.ExData.Clear();
        }
        // set mutual цы обоюдный чек 
        for (int i = 0; i < RocksPlanters.Count - 1; i++)
        {
            for (int j = i + 1; j < RocksPlanters.Count; j++)
            {
                RocksPlanters[j].Planter.neighborsToCheckBounds.Add(RocksPlanters[i].Planter);
            }
        }


        for (int i = 0; i < TreesPlanters.Count; i++)
        {
            TreesPlanters[i].Planter.neighborsToCheckBounds.Clear();

            TreesPlanters[i].Planter.ExData.Clear();

            for (int j = 0; j < RocksPlanters.Count; j++)
            {
                TreesPlanters[i].Planter.neighborsToCheckBounds.Add(RocksPlanters[j].Planter);
            }
        }

        for (int i = 0; i < TreesPlanters.Count - 1; i++)
        {
            for (int j = i + 1; j < TreesPlanters.Count; j++)
            {
                TreesPlanters[j].Planter.neighborsToCheckBounds.Add(TreesPlanters[i].Planter);
            }
        }

        for (int i = 0; i < GrassPlanters.Count; i++)
        {
            GrassPlanters[i].Planter.neighborsToCheckBounds.Clear();

            GrassPlanters[i].Planter.ExData.Clear();

            for (int j = 0; j < RocksPlanters.Count; j++)
            {
                GrassPlanters[i].Planter.neighborsToCheckBounds.Add(RocksPlanters[j].Planter);
            }
        }

        for (int i = 0; i < Stones_SmallPlanters.Count; i++)
        {
            Stones_SmallPlanters[i].Planter.neighborsToCheckBounds.Clear();

            Stones_SmallPlanters[i].Planter.ExData.Clear();
        }
    }

    /// <summary>
    /// Queues planting targets on each plateau and then has each planter generate. The rocks,
    /// trees, grass and small stones planters run in that order, matching the neighbor links set by
    /// CrossCheckPlanters.
    /// </summary>
    public void GeneratePlants(GroundColorizator heightManager)
    {
        int GroundlayerMask = LayerMask.GetMask("T_Ground");
            
        CrossCheckPlanters();

        // before group
        ShuffleTerrainItems();

        Ray TraceRay = new Ray(Vector3.zero, Vector3.down);

        float TraceRayDistanceMax = (heightManager.Max - heightManager.Min) * 2;
        // The probe starts at 1.25 times Max, which differs from the 1.5 times used during island
        // growth.
        float TraceRayOriginHeight = (heightManager.Max) * 1.25f;

        int PlantedObjectsCount = 0;

        for (int i = 0; i < terrainItems.Count; i++)
        {
            // The counter rises once per plateau and once per successful target, so whether a
            // plateau gets a rock depends on earlier successes. For example, plateau 1 reaches 1
            // (no rock) and then 8 after seven targets. Plateau 2 then reaches 9, which is
            // divisible by 3, so it gets a rock.
            PlantedObjectsCount++;


            if (PlantedObjectsCount % 3 == 0)
            {
                var RocksPlantersForBiome = GetGeneratorsAssignableForBiomeType(RocksPlanters, heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex));

                if (RocksPlantersForBiome != null && RocksPlantersForBiome.Count > 0)
                {
                    if (TryFindPlantingPositionInBiome(out Vector3 traceResultPoint, TraceRay, TraceRayDistanceMax, TraceRayOriginHeight, GroundlayerMask, terrainItems[i]))
                    {
                        int rndPlanterIndex = UnityEngine.Random.Range(0, RocksPlantersForBiome.Count);

                        RocksPlantersForBiome[rndPlanterIndex].Planter.AddPlantingTargetAtPos(traceResultPoint, RocksPlantersForBiome[rndPlanterIndex].MinMaxRayRadius);

                        PlantedObjectsCount++;
                    }
                }
            }



            // trees seed loop
            {
                var TreesPlantersForBiome = GetGeneratorsAssignableForBiomeType(TreesPlanters, heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex));

                if (TreesPlantersForBiome != null && TreesPlantersForBiome.Count > 0)
                {
                    // Yields 1 to 3 tree attempts: one is certain, a second comes with a 50
                    // percent chance, and a third with a 40 percent chance. Each attempt can still
                    // fail to find a position.
                    int SeedTreeCount = 1 + (UnityEngine.Random.value < 0.5f ? 1 : 0) + (UnityEngine.Random.value < 0.4f ? 1 : 0);

                    for (int j = SeedTreeCount; j > 0; j--)
                    {
                        if (TryFindPlantingPositionInBiome(out Vector3 traceResultPoint, TraceRay, TraceRayDistanceMax, TraceRayOriginHeight, GroundlayerMask, terrainItems[i]))
                        {
                            int rndPlanterIndex = UnityEngine.Random.Range(0, TreesPlantersForBiome.Count);

                            TreesPlantersForBiome[rndPlanterIndex].Planter.AddPlantingTargetAtPos(traceResultPoint, TreesPlantersForBiome[rndPlanterIndex].MinMaxRayRadius);

                            PlantedObjectsCount++;
                        }
                    }
                }
            }


            // Grass 
            {
                var GrassPlantersForBiome = GetGeneratorsAssignableForBiomeType(GrassPlanters, heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex));

                if (GrassPlantersForBiome != null && GrassPlantersForBiome.Count > 0)
                {
                    // Yields 3 to 5 grass attempts, using the same two extra rolls as trees.
                    int SeedGrassCount = 3 + (UnityEngine.Random.value < 0.5f ? 1 : 0) + (UnityEngine.Random.value < 0.4f ? 1 : 0);

                    for (int j = SeedGrassCount; j > 0; j--)
                    {
                        if (TryFindPlantingPositionInBiome(out Vector3 traceResultPoint, TraceRay, TraceRayDistanceMax, TraceRayOriginHeight, GroundlayerMask, terrainItems[i]))
                        {
                            int rndPlanterIndex = UnityEngine.Random.Range(0, GrassPlantersForBiome.Count);

                            GrassPlantersForBiome[rndPlanterIndex].Planter.AddPlantingTargetAtPos(traceResultPoint, GrassPlantersForBiome[rndPlanterIndex].MinMaxRayRadius);

                            PlantedObjectsCount++;
                        }
                    }
                }
            }

            // Stones_SmallPlanters seed loop
            {
                var Stones_SmallPlantersForBiome = GetGeneratorsAssignableForBiomeType(Stones_SmallPlanters, heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex));

                if (Stones_SmallPlantersForBiome != null && Stones_SmallPlantersForBiome.Count > 0)
                {
                    // Yields 1 or 2 small stone attempts.
                    int SeedStonesCount = 1 + (UnityEngine.Random.value < 0.5f ? 1 : 0);

                    for (int j = SeedStonesCount; j > 0; j--)
                    {
                        if (TryFindPlantingPositionInBiome(out Vector3 traceResultPoint, TraceRay, TraceRayDistanceMax, TraceRayOriginHeight, GroundlayerMask, terrainItems[i]))
                        {
                            int rndPlanterIndex = UnityEngine.Random.Range(0, Stones_SmallPlantersForBiome.Count);

                            Stones_SmallPlantersForBiome[rndPlanterIndex].Planter.AddPlantingTargetAtPos(traceResultPoint, Stones_SmallPlantersForBiome[rndPlanterIndex].MinMaxRayRadius);

                            PlantedObjectsCount++;
                        }
                    }
                }
            }
        }

        /////// plant


        // Plant rocks / crystal
        for (int i = 0; i < RocksPlanters.Count; i++)
        {
            RocksPlanters[i].Planter.GenerateTrees();
        }


        // Plant trees
        for (int i = 0; i < TreesPlanters.Count; i++)
        {
            TreesPlanters[i].Planter.GenerateTrees();
        }


        // Plant grass
        for (int i = 0; i < GrassPlanters.Count; i++)
        {
            GrassPlanters[i].Planter.GenerateTrees();
        }


        // Stones_SmallPlanters
        for (int i = 0; i < Stones_SmallPlanters.Count; i++)
        {
            Stones_SmallPlanters[i].Planter.GenerateTrees();
        }
    }

    /// <summary>
    /// Asks a tree planter for an object for a building at the given height. It resolves the biome
    /// through TestHeightManager and returns null when no planter matches.
    /// </summary>
    public GameObject RequestTreeForBuildingByHeight(float YPosition)
    {
        GameObject result = null;

        var TreesPlantersForBiome = GetGeneratorsAssignableForBiomeType(TreesPlanters, TestHeightManager.GetBiomeByHeight(YPosition));

        if (TreesPlantersForBiome != null && TreesPlantersForBiome.Count > 0)
        {
            int rndPlanterIndex = UnityEngine.Random.Range(0, TreesPlantersForBiome.Count);

            result = TreesPlantersForBiome[rndPlanterIndex].Planter.PlantTreeForFutureUse();
        }

        return result;
    }

    #endregion End Planting section

    //sound

    public List<TerrainBiome_SoundItem> GetSoundAssignableForBiomeType(GroundColorizator.BiomeDataItem.BiomeData reqBiomeData)
    {
        // Uses the same lookup as the planter search. It returns a one-element list with the first
        // matching sound item when scanning from the end, or null when there is none.
        List<TerrainBiome_SoundItem> result = new List<TerrainBiome_SoundItem>();

        for (int i = BiomeSounds.Count - 1; i >= 0; i--)
        {
            for (int j = BiomeSounds[i].biomeData.Length - 1; j >= 0; j--)
            {
                if (BiomeSounds[i].biomeData[j] == reqBiomeData)
                {
                    result.Add(BiomeSounds[i]);
                    return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Tries to give every plateau one ambient clip chosen at random from its biome's sound item.
    /// Plateaus whose sound slot was already taken by an effect are skipped inside
    /// InsertAudionInBiome.
    /// </summary>
    public void GenerateSounds(GroundColorizator heightManager)
    {
        {
            for (int i = 0; i < terrainItems.Count; i++)
            {
                var Sound = GetSoundAssignableForBiomeType(heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex));

                if (Sound != null && Sound.Count > 0)
                {
                    int rndSoundIndex = UnityEngine.Random.Range(0, Sound.Count);

                    if (Sound[rndSoundIndex].FxClip != null && Sound[rndSoundIndex].FxClip.Length > 0)
                    {
                        InsertAudionInBiome(terrainItems[i], Sound[rndSoundIndex].AudioLockHeight, Sound[rndSoundIndex].AudioVolume, Sound[rndSoundIndex].FxClip[UnityEngine.Random.Range(0, Sound[rndSoundIndex].FxClip.Length)], terrainItems[i].GetCoefficientScale(), TerrainBiomeSoundPrefab, TerrainBiomeSoundParent);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a standalone sound at any position. The returned source has no clip, so the caller
    /// must assign one before it can play.
    /// </summary>
    public AudioSource External_GenerateSoundInPosition(Vector3 basePosition, bool AudioLockHeight, Vector2 ScaleCoeff, bool PlayOnAwake, bool IsLooped)
    {
        return InsertAudio(basePosition, AudioLockHeight, ScaleCoeff, PlayOnAwake, IsLooped, TerrainSoundPrefab, TerrainBiomeSoundParent);
    }

    //fx

    public List<TerrainGenerator_PlanterFxItem> GetFxAssignableForBiomeType(List<TerrainGenerator_PlanterFxItem> FxBase, GroundColorizator.BiomeDataItem.BiomeData reqBiomeData)
    {
        // Uses the same lookup for effect lists: it returns the first match scanning from the end,
        // or null.
        List<TerrainGenerator_PlanterFxItem> result = new List<TerrainGenerator_PlanterFxItem>();

        for (int i = FxBase.Count - 1; i >= 0; i--)
        {
            for (int j = FxBase[i].biomeData.Length - 1; j >= 0; j--)
            {
                if (FxBase[i].biomeData[j] == reqBiomeData)
                {
                    result.Add(FxBase[i]);
                    return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Raises the clouds 10 units above the top of GroundExtents. It then gives each plateau at
    /// most one weather effect, trying snow, then rain, then sand, and keeping the first that is
    /// assigned.
    /// </summary>
    public void GenerateFx(GroundColorizator heightManager)
    {
        Vector3 CloudsPos = GroundExtents.center;

        CloudsPos.y = GroundExtents.max.y + 10f;

        CloudsFx.transform.position = CloudsPos;





        int GroundlayerMask = LayerMask.GetMask("T_Ground");

        Ray TraceRay = new Ray(Vector3.zero, Vector3.down);

        float TraceRayDistanceMax = (heightManager.Max - heightManager.Min) * 2;
        float TraceRayOriginHeight = (heightManager.Max) * 1.25f;

        bool needBreak = false;


        for (int i = 0; i < terrainItems.Count; i++)
        {
            needBreak = ExtractFXInBiome(SnowFx, SnowChance, SnowParent, heightManager, i);
            if (needBreak)
            {
                continue;
            }

            needBreak = ExtractFXInBiome(RainFx, RainChance, RainParent, heightManager, i);
            if (needBreak)
            {
                continue;
            }

            needBreak = ExtractFXInBiome(SandFx, SandChance, SandParent, heightManager, i);
            if (needBreak)
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Rolls Random.value before checking for a match, so one draw is consumed even for biomes with
    /// no effect. Because the test is &lt;=, a chance of 1 always passes when the biome matches.
    /// </summary>
    bool ExtractFXInBiome(List<TerrainGenerator_PlanterFxItem> _Fx, float Chance, Transform _Parent, GroundColorizator heightManager, int i)
    {
        bool fxWasAssigned = false;

        var Fx = GetFxAssignableForBiomeType(_Fx, heightManager.GetBiomeTypeByIndex(terrainItems[i].generatorHandle.BiomeIndex));

        var rnd_Val = UnityEngine.Random.value;

        if (rnd_Val <= Chance && Fx != null && Fx.Count > 0)
        {
            fxWasAssigned = true;

            int rndFxIndex = UnityEngine.Random.Range(0, Fx.Count);

            // Picks a random effect item and then a random prefab within that item.
            GameObject fx = Instantiate(Fx[rndFxIndex].Fx[UnityEngine.Random.Range(0, Fx[rndFxIndex].Fx.Length)], _Parent);

            Vector3 pos = terrainItems[i].Center;

            fx.transform.position = pos;

            // Scales the effect by the plateau's horizontal scale divided by 25. A plateau scaled
            // (25, 50) gives (1, 2).
            Vector2 ScaleCoeff = terrainItems[i].GetCoefficientScale();

            fx.transform.localScale = new Vector3(ScaleCoeff.x, 1, ScaleCoeff.y);

            // Uses the plateau's Z Euler angle as the effect's yaw.
            fx.transform.rotation = Quaternion.Euler(0, terrainItems[i].gameObject.transform.rotation.eulerAngles.z, 0);

            InsertAudionInBiome(terrainItems[i], Fx[rndFxIndex].AudioLockHeight, Fx[rndFxIndex].AudioVolume, Fx[rndFxIndex].FxClip, ScaleCoeff, TerrainBiomeSoundPrefab, TerrainBiomeSoundParent);
        }

        return fxWasAssigned;
    }

    /// <summary>
    /// Gives each plateau at most one looping sound slot. The first caller sets
    /// SoundAlreadyAssigned, and later calls for that plateau do nothing. A null clip leaves the
    /// slot free.
    /// </summary>
    static void InsertAudionInBiome(TerrainGeneratorItem terrainItem, bool AudioLockHeight, float AudioVolume, AudioClip FxClip, Vector2 ScaleCoeff, GameObject TerrainBiomeSoundPrefab, Transform TerrainBiomeSoundParent)
    {
        if (terrainItem.generatorHandle.SoundAlreadyAssigned == false && FxClip != null)
        {
            terrainItem.generatorHandle.SoundAlreadyAssigned = true;

            GameObject Sound = Instantiate(TerrainBiomeSoundPrefab, TerrainBiomeSoundParent);

            Sound.transform.position = terrainItem.Center;

            AudioSource source = Sound.GetComponent<AudioSource>();

            source.clip = FxClip;
            source.playOnAwake = true;

            // Widens the prefab's audible range by the larger scale coefficient. For example, a
            // maxDistance of 100 with coefficients (1.2, 0.8) becomes 120.
            source.maxDistance = source.maxDistance * Mathf.Max(ScaleCoeff.x, ScaleCoeff.y);
            source.volume = AudioVolume;

            World_SoundZone_SoudSourceController SourceController = Sound.GetComponent<World_SoundZone_SoudSourceController>();

            SourceController.IsLocked = AudioLockHeight; // during build insert update audio sound per vector

            SourceController.AssignBasePositionNow();

            Sound.SetActive(true);
        }
    }

    /// <summary>
    /// Builds a sound object from TerrainSoundPrefab under the biome sound parent with no clip.
    /// Volume is fixed at 1, and the range is scaled the same way as biome sounds.
    /// </summary>
    static AudioSource InsertAudio(Vector3 worlpPosition, bool AudioLockHeight, Vector2 ScaleCoeff, bool PlayOnAwake, bool IsLooped, GameObject TerrainSoundPrefab, Transform TerrainBiomeSoundParent)
    {        
        GameObject Sound = Instantiate(TerrainSoundPrefab, TerrainBiomeSoundParent);

        Sound.transform.position = worlpPosition;

        AudioSource source = Sound.GetComponent<AudioSource>();

        source.clip = null;
        source.playOnAwake = PlayOnAwake;
        source.loop = IsLooped;



        source.maxDistance = source.maxDistance * Mathf.Max(ScaleCoeff.x, ScaleCoeff.y);
        source.volume = 1;

        World_SoundZone_SoudSourceController SourceController = Sound.GetComponent<World_SoundZone_SoudSourceController>();

        SourceController.IsLocked = AudioLockHeight; // during build insert update audio sound per vector

        SourceController.AssignBasePositionNow();

        Sound.SetActive(true);

        return source;
    }

    /// <summary>
    /// Returns true when the two values differ by at most 0.1. For example, 5.05 against 5 passes,
    /// while 5.2 against 5 fails.
    /// </summary>
    bool IsInSmallRange(float left, float right)
    {
        if (left + 0.1f < right) return false;
        if (left - 0.1f > right) return false;
        return true;
    }

    /// <summary>
    /// Makes up to five tries at a random point within ±0.75 of the plateau's Size around its
    /// center. It accepts a ground hit only if the hit height is within 0.1 of the plateau's
    /// Center.y, which rejects slopes and ground at other heights. It returns Vector3.zero and
    /// false when no try passes.
    /// </summary>
    bool TryFindPlantingPositionInBiome(out Vector3 rayOrigin, Ray traceRay, float traceDist, float traceRayOriginY, int TraceRayLayerMask, TerrainGeneratorItem terrainGeneratorItem)
    {
        for (int traceTry = 5; traceTry > 0; traceTry--)
        {
            Vector3 RayOrigin = terrainGeneratorItem.Center;

            RayOrigin.x += 0.75f * UnityEngine.Random.Range(-terrainGeneratorItem.Size.x, terrainGeneratorItem.Size.x);
            RayOrigin.z += 0.75f * UnityEngine.Random.Range(-terrainGeneratorItem.Size.y, terrainGeneratorItem.Size.y);

            RayOrigin.y = traceRayOriginY;

            // Ray is a struct passed by value, so moving its origin here does not affect the
            // caller's ray.
            traceRay.origin = RayOrigin;

            if (Physics.Raycast(traceRay, out RaycastHit hitPoint, traceDist, TraceRayLayerMask))
            {
                if (IsInSmallRange(hitPoint.point.y, terrainGeneratorItem.Center.y))
                {
                    rayOrigin = hitPoint.point;
                    return true;
                }
            }
        }

        rayOrigin = Vector3.zero;
        return false;
    }



    //  Generate terrain hull !  //
    #region

    public Bounds UpdateWaterPlane(GroundColorizator heightManager)
    {
        #region ///// generate extents

        // Starts the bounds from the central plateau's renderer. A default Bounds would otherwise
        // force the world origin into the total.
        Renderer r = CentralTerrainItem.gameObject.GetComponentInChildren<Renderer>();

        Bounds FullTerrainBounds = r.bounds;

        for (int i = 0; i < terrainItems.Count; i++)
        {
            var renderers = terrainItems[i].gameObject.GetComponentsInChildren<Renderer>();

            for (int j = 0; j < renderers.Length; j++)
            {
                FullTerrainBounds.Encapsulate(renderers[j].bounds);
            }
        }
        #endregion



        #region update water move to Root ! 



        #region //delete 

        // Removes the water tiles from the previous run before laying new ones.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in WaterPlane.transform) children.Add(child.gameObject);

        if (Application.isPlaying)
        {
            children.ForEach(child => Destroy(child));
        }
        else
        {
            children.ForEach(child => DestroyImmediate(child));
        }
        #endregion





        float RootWaterLevel = heightManager.GetWaterLevel();


        // Places the water root at the min corner of the bounds at water level, and lays the tiles
        // relative to that root.
        Vector3 RootWaterRootPosition = FullTerrainBounds.min;
        RootWaterRootPosition.y = RootWaterLevel;
        WaterPlane.transform.position = RootWaterRootPosition;




        float DeltaIncrement = 100;

        // Counts tile steps across the width plus a 100-unit margin on each side. A width of 450
        // gives ceil(650 / 100) = 7. The inclusive loop then lays 8 columns, at local x from −100
        // to 600.
        int Xscale = (Mathf.CeilToInt((FullTerrainBounds.extents.x * 2 + DeltaIncrement * 2 ) / DeltaIncrement));
        int Yscale = (Mathf.CeilToInt((FullTerrainBounds.extents.z * 2 + DeltaIncrement * 2) / DeltaIncrement));

        float StartCornerPos = -DeltaIncrement;


        for (int xWaterPortion = 0; xWaterPortion <= Xscale; xWaterPortion++)
        {
            for (int yWaterPortion = 0; yWaterPortion <= Yscale; yWaterPortion++)
            {
                GameObject Water = Instantiate(WaterPlanePref, WaterPlane.transform);


                Water.transform.localPosition = new Vector3(StartCornerPos + xWaterPortion * DeltaIncrement, 0, StartCornerPos + yWaterPortion * DeltaIncrement);

                Water.transform.localRotation = Quaternion.Euler(0, 180f, 0);
                Water.transform.localScale = new Vector3(1f, 0.5f, 1f);
            }
        }


        // Centers the fake water on the central plateau at the lowest biome height, and sizes it
        // to 12 times the bounds extents horizontally.
        Vector3 FakeWaterTerrainPosition = CentralTerrainItem.gameObject.transform.position;

        FakeWaterTerrainPosition.y = heightManager.Min;

        FakeWaterPlane.transform.position = FakeWaterTerrainPosition;

        FakeWaterPlane.transform.localScale = new Vector3(FullTerrainBounds.extents.x * 12, 1f, FullTerrainBounds.extents.z * 12);


        #endregion

        return FullTerrainBounds;
    }

    /// <summary>
    /// Anchors the grid, the human octree and the grid visualizer at the bounds min corner, using
    /// the full bounds width and depth.
    /// </summary>
    public void GenerateGrid(Bounds fullTerrainBounds)
    {
        boxGrid.gameObject.transform.position = fullTerrainBounds.min;
        boxGrid.GenerateAndRegisterGrid(fullTerrainBounds.extents.x * 2, fullTerrainBounds.extents.z * 2);

        humansOctaTree.InitTree(fullTerrainBounds.min, fullTerrainBounds.extents.x * 2, fullTerrainBounds.extents.z * 2);

        GridVisualizer.UpdateMesh(boxGrid);
        GridVisualizer.AssignCorrectionVector(fullTerrainBounds.min);
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // Draws the last computed GroundExtents in the scene view.
        Gizmos.DrawWireCube(GroundExtents.center, GroundExtents.size);
    }

    #endregion

    //     Assign Camera etc   //
    #region
    public void AssignCamera()
    {
        // Centers the camera rig on the central plateau and limits its movement to GroundExtents.
        CameraController.transform.position = CentralTerrainItem.Center;

        CameraController.GetComponent<HexMapCamera>().ControlBounds = GroundExtents;
    }

    /// <summary>
    /// Places a 1-unit-thick box collider whose top face sits at water level and spans
    /// GroundExtents horizontally. Moving the object to the origin lets world coordinates serve as
    /// the collider's local center, provided the object has no parent offset, rotation or scale.
    /// </summary>
    public void UpdateZeroLevelBox(GroundColorizator heightManager)
    {
        BoxCollider zlb = ZeroLevelBox.GetComponent<BoxCollider>();

        ZeroLevelBox.transform.position = Vector3.zero;

        Bounds b = new Bounds(new Vector3(GroundExtents.center.x, heightManager.GetWaterLevel() - 0.5f, GroundExtents.center.z), new Vector3(GroundExtents.size.x, 1f, GroundExtents.size.z));

        zlb.center = b.center;
        zlb.size = b.size;
    }
    #endregion

    //     class     //
    #region
    public class TerrainGeneratorItem
    {
        /// <summary>
        /// Refers to the spawned plateau instance.
        /// </summary>
        public GameObject gameObject;

        /// <summary>
        /// Holds the biome vector that GenerateTerrainPlateau returned. Probes, effects, sounds and
        /// planting use it as the plateau's center.
        /// </summary>
        public Vector3 Center;

        /// <summary>
        /// Holds the outward directions that have not been explored yet.
        /// ExtractRandomTraceDirection removes them as it picks them.
        /// </summary>
        public List<Vector3> FindDirections;

        /// <summary>
        /// Holds the plateau's horizontal X and Y scales, used as probe step and planting spread.
        /// </summary>
        public Vector2 Size;

        public Terrain_GeneratorHandle generatorHandle;

        /// <summary>
        /// Draws six Random.value calls while building directions, so creating an item advances the
        /// seeded sequence.
        /// </summary>
        public TerrainGeneratorItem(GameObject _gameObject, Vector3 _center, Vector2 _size, Terrain_GeneratorHandle _handle, int numFindDirections)
        {
            gameObject = _gameObject;
            Center = _center;

            generatorHandle = _handle;

            Size = _size;

            FindDirections = new List<Vector3>(6);

            if (numFindDirections > 6)
                numFindDirections = 6;

            float delta = 360f / numFindDirections;

            // Always adds six directions. With numFindDirections at 6, delta is 60, and direction
            // i falls in [60(i − 1), 60i) degrees. For example, i = 0 gives a random angle in
            // [−60, 0).
            for (int i = 0; i < 6; i++)
            {
                Vector3 temp = new Vector3(0, 0, 1);

                temp = Quaternion.Euler(0, delta * (i) + delta * (UnityEngine.Random.value - 1), 0) * temp;

                FindDirections.Add(temp);
            }
        }

        /// <summary>
        /// Divides the plateau's horizontal scale by baseScale. This feeds effect scale and sound
        /// range.
        /// </summary>
        public Vector2 GetCoefficientScale(float baseScale = 25f)
        {
            return new Vector2(gameObject.transform.localScale.x / baseScale, gameObject.transform.localScale.y / baseScale);
        }
    }

    /// <summary>
    /// Ties a planter to the biomes it may plant in.
    /// </summary>
    [Serializable]
    public class TerrainGenerator_PlanterItem
    {
        public GroundColorizator.BiomeDataItem.BiomeData[] biomeData;


        public Terrain_planting Planter;


        /// <summary>
        /// Gets passed along with each planting target to AddPlantingTargetAtPos.
        /// </summary>
        public Vector2 MinMaxRayRadius = new Vector2(10, 20);
    }

    /// <summary>
    /// Lists candidate ambient clips for some biomes. GenerateSounds plays one clip chosen at
    /// random.
    /// </summary>
    [Serializable]
    public class TerrainBiome_SoundItem
    {
        public GroundColorizator.BiomeDataItem.BiomeData[] biomeData;
        public AudioClip[] FxClip;
        /// <summary>
        /// Gets copied to the sound controller's IsLocked flag.
        /// </summary>
        public bool AudioLockHeight;

        [Range(0, 1)]
        public float AudioVolume = 0.05f;
    }

    /// <summary>
    /// Ties weather effect prefabs and their single clip to the biomes they appear in.
    /// </summary>
    [Serializable]
    public class TerrainGenerator_PlanterFxItem
    {
        public GroundColorizator.BiomeDataItem.BiomeData[] biomeData;

        public GameObject[] Fx;

        public AudioClip FxClip;
        public bool AudioLockHeight;

        [Range(0,1)]
        public float AudioVolume = 0.05f;
    }
    #endregion
}
