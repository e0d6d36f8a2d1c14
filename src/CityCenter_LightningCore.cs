/*
 * Plays a short lightning bolt: a vertical LineRenderer whose vertices drift toward randomly
 * jittered targets while the tint alpha follows a curve and the texture scrolls, with a random
 * clip from FxSoundsVariants. StartAnimation calls Init on first use. Init clones the line
 * material so alpha changes stay on this instance, builds the straight line and its targets, and
 * requests a world audio source. Each run stops any earlier run. At its end it hides the line,
 * rebuilds fresh start and target lines for the next run, and invokes the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CityCenter_LightningCore : LightningCore_Base
{
    public LineRenderer LR;
    [ReadOnly]
    public Material LRMaterial;
    public AnimationCurve Alpha;

    public int VerticesCount = 20;
    public float VerticesOffset = 5f;
    public float MaxPointOffset = 2f;
    public float PointOffsetSpeed = 2f;
    public float TextureXSpeed = 5f;

    [Space]
    public float AllAnimationTime = 1.5f;
    [Space]
    [Range(0f, 1f)]
    public float BaseSoundVolume;
    public AudioClip[] FxSoundsVariants;

    Vector3[] LRPositions;
    Vector3[] LRTargetPositions;

    int _TintColor;

    Color baseColor;

    AudioSource WorldAudioSource;

    public void Start()
    {
        LR.enabled = false;
    }

    public void Init ()
    {
        LRMaterial = Instantiate(LR.sharedMaterial);
        LR.sharedMaterial = LRMaterial;

        _TintColor = Shader.PropertyToID("_TintColor");
        baseColor = LRMaterial.GetColor(_TintColor);

        LRPositions = new Vector3[VerticesCount];
        LRTargetPositions = new Vector3[VerticesCount];

        PreSimulateLine();
        PreSimulateTargetLine();

        LR.positionCount = VerticesCount;
        LR.SetPositions(LRPositions);

        WorldAudioSource = Statistics.sGenerateWorldSoundItemForBuildingCore(transform.position, false, new Vector2(1.25f, 1.25f), false, false);
    }

    public override void StartAnimation(Action OnAnimationDoneEvent)
    {
        // LRMaterial doubles as the initialised flag, so Init runs only once per component.
        if (LRMaterial == null)
        {
            Init();
        }

        // Stopping earlier coroutines first keeps two loops from writing the same material. An
        // interrupted run never invokes its callback.
        StopAllCoroutines();
        StartCoroutine(Animation_Coroutine(OnAnimationDoneEvent));
    }

    AudioClip GetRandomAudioClip ()
    {
        return FxSoundsVariants[UnityEngine.Random.Range(0, FxSoundsVariants.Length)];
    }

    IEnumerator Animation_Coroutine(Action OnAnimationDoneEvent)
    {
        LR.enabled = true;
        WorldAudioSource.volume = BaseSoundVolume;
        WorldAudioSource.clip = GetRandomAudioClip();
        WorldAudioSource.Play();

        float targetTime, timer;
        targetTime = timer = AllAnimationTime;

        Color currentColor = baseColor;

        float randomBaseOffset = UnityEngine.Random.value;
        Vector2 currentOffset = new Vector2(0f, 0f);
        while (timer > 0)
        {
            currentColor.a = Alpha.Evaluate(1f - (timer / targetTime));
            LRMaterial.SetColor(_TintColor, currentColor);

            // The scroll offset grows linearly with elapsed time from a random start, so
            // successive bolts show different parts of the texture.
            currentOffset.x = randomBaseOffset + TextureXSpeed * (targetTime - timer);
            LRMaterial.mainTextureOffset = currentOffset;
            
            for (int i = 1; i < VerticesCount; i++)
            {
                // Each vertex moves at PointOffsetSpeed / AllAnimationTime units per second, for
                // example 2 / 1.5 ≈ 1.33. Over one run a vertex therefore moves at most
                // PointOffsetSpeed units toward its target, and index 0 stays at the base.
                LRPositions[i] = Vector3.MoveTowards(LRPositions[i], LRTargetPositions[i], (PointOffsetSpeed / targetTime) * Time.deltaTime);
            }

            LR.SetPositions(LRPositions);

            yield return null;
            timer -= Time.deltaTime;
        }

        // The reset happens here, not at the start, so the next run begins with a straight line.
        // Positions are taken from the transform now, so a moved object gets its line at its new
        // place.
        LR.enabled = false;
        PreSimulateLine();
        PreSimulateTargetLine();

        OnAnimationDoneEvent?.Invoke();
    }

    void PreSimulateLine()
    {
        Vector3 basePos = transform.position;
        LRPositions[0] = basePos;

        for (int i = 1; i < VerticesCount; i++)
        {
            basePos.y += VerticesOffset;
            LRPositions[i] = basePos;
        }
    }

    void PreSimulateTargetLine()
    {
        Vector3 basePos = transform.position;
        LRTargetPositions[0] = basePos;

        // Targets keep the line's VerticesOffset vertical spacing and add up to MaxPointOffset of
        // random jitter on each axis. The base vertex gets no jitter.
        for (int i = 1; i < VerticesCount; i++)
        {
            basePos.y += VerticesOffset;
            LRTargetPositions[i] = basePos + new Vector3(
                UnityEngine.Random.Range(-MaxPointOffset, MaxPointOffset),
                UnityEngine.Random.Range(-MaxPointOffset, MaxPointOffset),
                UnityEngine.Random.Range(-MaxPointOffset, MaxPointOffset)
                );
        }
    }
}
