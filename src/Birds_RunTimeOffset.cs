/*
 * Gives each bird its own flutter. Awake starts the "Fluing" animation state at a random
 * normalized time, then picks a random phase, speed scale and per-axis amplitude, and records the
 * rest local position. Update offsets the transform from that stored rest position along a
 * sine/cosine loop, so the motion never drifts away from it.
 */
using System;
using UnityEngine;

public class Birds_RunTimeOffset : MonoBehaviour
{
    [ReadOnly]
    public Animator AC;
    [ReadOnly]
    public Vector3 LocalPosition;
    public Vector2 OffsetMinMax = new Vector2(0f,0.5f);
    [ReadOnly]
    public Vector3 OffsetMinMaxRt = new Vector3(0.5f, 0.5f, 0.5f);
    [ReadOnly]
    private float time;
    [ReadOnly]
    private float timeScale;

    public void Awake ()
    {
        AC = GetComponent<Animator>();
        AC.Play("Fluing", 0, UnityEngine.Random.value);
        time = UnityEngine.Random.value * 6.28f;
        timeScale = UnityEngine.Random.Range(0.5f, 1f);
        
        OffsetMinMaxRt = new Vector3(UnityEngine.Random.Range(OffsetMinMax.x, OffsetMinMax.y), UnityEngine.Random.Range(OffsetMinMax.x, OffsetMinMax.y), UnityEngine.Random.Range(OffsetMinMax.x, OffsetMinMax.y));

        LocalPosition = transform.localPosition;
    }

    public void Update ()
    {
        time += Time.deltaTime * timeScale;

        Vector3 TargetOffset = new Vector3(OffsetMinMaxRt.x * Mathf.Sin(time), OffsetMinMaxRt.y * Mathf.Cos(time), OffsetMinMaxRt.z * Mathf.Sin(time));
        transform.localPosition = LocalPosition + TargetOffset;
    }
}
