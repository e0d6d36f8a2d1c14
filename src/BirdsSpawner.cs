/*
 * Spawns birds at random intervals on the side walls of a world box and aims each one toward the
 * box's centre. StartSpawningBirds must run first: it clears earlier birds, stores the bounds
 * raised by 20 units and turns spawning on for Update. Each time the random interval elapses,
 * Update starts TryToSpawn. TryToSpawn picks wall points with V3GetPositionInBounds and rejects
 * any whose forward path is blocked. It then instantiates a random prefab under this transform and
 * hands it the curves and a delegate bound to DoCheckPointInBounds, so every bird tests against
 * this spawner's current WorldBounds.
 */
using CompleteProject;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class BirdsSpawner : MonoBehaviour
{
    [ReadOnly]
    public Bounds WorldBounds;
    [ReadOnly]
    public bool IsSpawnEnabled;

    public Vector2 SpawnIntervalMinMax;
    [SerializeField]
    GameObject[] BirdPrefabs;
    float timer;

    float CurrSpawnInterval;

    [Header("Birds birdh and death curves")]
    public AnimationCurve EaseIn;
    public AnimationCurve EaseOut;
    public float EaseTime;

    /// <summary>
    /// Birds call this check every 10 seconds. Because the delegate is bound to this spawner, a
    /// later StartSpawningBirds also changes the bounds that already living birds test against.
    /// </summary>
    public delegate bool CheckPointInBounds (Vector3 worldPoint);

    public bool DoCheckPointInBounds (Vector3 worldPoint)
    {
        return WorldBounds.Contains(worldPoint);
    }

    public void StartSpawningBirds (Bounds newWorldBounds)
    {
        ClearAllChilds();

        WorldBounds = newWorldBounds;
        // Only the centre moves, so the box keeps its size and min.y and max.y both rise by 20.
        WorldBounds.center += new Vector3(0, 20f, 0f);

        IsSpawnEnabled = true;
    }

    public void ClearAllChilds ()
    {
        List<GameObject> AllChildren = new List<GameObject>();
        foreach(Transform child in transform)
        {
            AllChildren.Add(child.gameObject);
        }

        if (Application.isPlaying)
        {
            // Destroy is for play mode and removes objects at frame end. Outside play mode,
            // DestroyImmediate is used instead.
            AllChildren.ForEach(child => Destroy(child));
        }
        else
        {
            AllChildren.ForEach(child => DestroyImmediate(child));
        }
    }

    private void Start()
    {
        // The first interval is drawn here. Update draws a new one after every spawn attempt.
        CurrSpawnInterval = UnityEngine.Random.Range(SpawnIntervalMinMax.x, SpawnIntervalMinMax.y);
    }

    void Update()
    {
        if (!IsSpawnEnabled)
        {
            return;
        }

        // The timer resets whether or not the coroutine later places a bird, so each interval
        // starts exactly one spawn attempt.
        if (timer >= CurrSpawnInterval)
        {
            StartCoroutine(TryToSpawn());

            timer = 0f;
            CurrSpawnInterval = UnityEngine.Random.Range(SpawnIntervalMinMax.x, SpawnIntervalMinMax.y);
        }

        timer += Time.deltaTime;
    }

    bool BEvaluateSpawnPos (Vector3 v3Pos, Quaternion startRotation)
    {
        // A position passes only if a sphere of radius 10, swept 50 units along the bird's
        // starting heading, hits nothing in the virtual floor layer mask.
        Vector3 v3CastDir = startRotation * Vector3.forward;
        Ray resRay = new Ray (v3Pos, v3CastDir);
        RaycastHit outRayCast = new RaycastHit()
        {
            distance = 50f
        };

        // Need to be visible avoiding other relevant objects
        return !Physics.SphereCast(resRay, 10f, out outRayCast, 50f, GlobalConst.GetVirtualFloorObjectsLayer_MASK());
    }

    IEnumerator TryToSpawn ()
    {
        // In total at most 50 candidate positions are tried, each round of 5 in its own frame. If
        // all of them fail, no bird appears for this interval.
        int iSafetyCounter = 0;
        bool bHasSpawned = false;

        while (iSafetyCounter < 10 && bHasSpawned == false) // We have 10 ''safety loops'' To try to generate unite in the bounds
        {
            // We have 5 object to try to generate unit. If all this 5 unit position will be unable to spawn unit, we'll move to next safety loop iter
            for (int j = 0; j < 5; j++)
            {
                Vector3 v3TargetSpawnPos = V3GetPositionInBounds();

                Vector3 TowardsWorldCenter = WorldBounds.center;
                // Flattening the centre to the spawn height keeps the starting heading horizontal.
                // A random yaw of up to 25 degrees either way is then added.
                TowardsWorldCenter.y = v3TargetSpawnPos.y;

                Quaternion resRot = Quaternion.LookRotation(TowardsWorldCenter - (v3TargetSpawnPos));
                resRot *= Quaternion.Euler(0f, UnityEngine.Random.Range(-25f, 25f), 0f);

                if (BEvaluateSpawnPos(v3TargetSpawnPos, resRot))
                {
                    GameObject PrefabToSpawn = BirdPrefabs[UnityEngine.Random.Range(0, BirdPrefabs.Length)];
                    GameObject GO = Instantiate(PrefabToSpawn, v3TargetSpawnPos, resRot, transform);
                    Birds BirdComponent = GO.GetComponent<Birds>();

                    BirdComponent.Init(EaseIn, EaseOut, EaseTime, new CheckPointInBounds(DoCheckPointInBounds));

                    bHasSpawned = true;
                    break;
                }
            }

            iSafetyCounter++;
            yield return null;
        }
    }

    Vector3 V3GetPositionInBounds ()
    {
        Vector3 SideWallLeftBot = WorldBounds.min; // see the Unity scripting API: "the smallest values of the bounding box along the x, y and z axis."
        Vector3 SideWallRightTop = WorldBounds.max; // see the Unity scripting API: "the largest values of the bounding box along the x, y and z axis."
        Vector3 min = Vector3.zero, max = Vector3.zero;

        // Each quarter of the random value picks one wall: up to 0.25 the min-x wall, up to 0.5
        // the max-x wall, up to 0.75 the min-z wall, otherwise the max-z wall. On that wall the
        // fixed axis has min equal to max, so Range returns it exactly.
        float ev = UnityEngine.Random.value;
        if (ev <= 0.25f)
        {
            min.z = SideWallLeftBot.z;
            min.x = SideWallLeftBot.x;
            max.z = SideWallRightTop.z;
            max.x = SideWallLeftBot.x;
        }
        else if (ev <= 0.5f)
        {
            min.z = SideWallLeftBot.z;
            min.x = SideWallRightTop.x;
            max.z = SideWallRightTop.z;
            max.x = SideWallRightTop.x;
        }
        else if (ev <= 0.75f)
        {
            min.z = SideWallLeftBot.z;
            min.x = SideWallLeftBot.x;
            max.z = SideWallLeftBot.z;
            max.x = SideWallRightTop.x;
        }
        else
        {
            min.z = SideWallRightTop.z;
            min.x = SideWallLeftBot.x;
            max.z = SideWallRightTop.z;
            max.x = SideWallRightTop.x;
        }

        // Height runs from a fixed 20 up to the top of the raised box, not from its min.y. For
        // example, bounds from y -10 to 30 are raised to 10 to 50, and birds are then drawn
        // between 20 and 50.
        min.y = 20f;
        max.y = SideWallRightTop.y;

        float finalX, finalY, finalZ;
        finalX = UnityEngine.Random.Range(min.x, max.x);
        finalY = UnityEngine.Random.Range(min.y, max.y);
        finalZ = UnityEngine.Random.Range(min.z, max.z);

        return new Vector3(finalX, finalY, finalZ);
    }
}
