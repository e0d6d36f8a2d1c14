/*
 * Animates a cloud around its starting local pose. Awake randomises the phase, speed scale,
 * per-axis drift amplitude and roll rate, and records the starting local position and Euler
 * rotation. Update offsets the position along a sine/cosine loop and adds roll on z in proportion
 * to accumulated time.
 */
using System;
using UnityEngine;

public class Clouds_AutoMover : MonoBehaviour
{
    [ReadOnly]
    public Vector3 LocalPosition;
    [ReadOnly]
    public float RotationMinMaxRt;
    [ReadOnly]
    public Vector3 LocalRotation;
    [ReadOnly]
    public float time;
    [ReadOnly]
    public float timeScale;
    public Vector2 OffsetMinMax = new Vector2(0f, 0.5f);
    [ReadOnly]
    public Vector3 OffsetMinMaxRt = new Vector3(0.5f, 0.5f, 0.5f);
    public Vector2 RotationMinMax = new Vector2(0f, 0.5f);

    public void Awake()
    {
        time = UnityEngine.Random.value * 6.28f;
        timeScale = UnityEngine.Random.Range(0.5f, 1f);
        OffsetMinMaxRt = new Vector3(UnityEngine.Random.Range(OffsetMinMax.x, OffsetMinMax.y), UnityEngine.Random.Range(OffsetMinMax.x, OffsetMinMax.y), UnityEngine.Random.Range(OffsetMinMax.x, OffsetMinMax.y));

        LocalPosition = transform.localPosition;
        RotationMinMaxRt = UnityEngine.Random.Range(RotationMinMax.x, RotationMinMax.y);
        LocalRotation = transform.localRotation.eulerAngles;
    }

    public void Update()
    {
        time += Time.deltaTime * timeScale;

        Vector3 TargetOffset = new Vector3(OffsetMinMaxRt.x * Mathf.Sin(time), OffsetMinMaxRt.y * Mathf.Cos(time), OffsetMinMaxRt.z * Mathf.Sin(time));
        transform.localPosition = LocalPosition + TargetOffset;

        // Roll is not periodic, because RotationMinMaxRt * time keeps growing. For example, rate
        // 0.3 at time 100 gives 30 degrees of extra roll, so the cloud keeps slowly turning.
        transform.localRotation = Quaternion.Euler(LocalRotation.x, LocalRotation.y, LocalRotation.z + RotationMinMaxRt * time);
    }
}
