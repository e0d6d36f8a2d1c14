/*
 * Flies this object from a start transform to an end transform over CoinMovementTime seconds, then
 * hides it and returns it to KeysPooler. Spawn wraps both ends in TransformTrackers, turns the
 * side offset by a random angle and starts the MoveKey coroutine. Each frame the coroutine reads
 * both ends again, blends each axis by its own curve, and adds the offset scaled by a further
 * curve. A tracker either follows its transform live or projects a fixed world point to screen
 * space through the main camera.
 */
using System.Collections;
using UnityEngine;
using System;

public class UI_Key : MonoBehaviour
{
    /// <summary>
    /// Is2DTransform picks the source: the transform's current position, or the screen projection
    /// of the world position taken when the tracker was built.
    /// </summary>
    [Serializable]
    public class TransformTracker
    {
        public Transform transformToTrack;
        public bool Is2DTransform = false;
        public Vector3 v3OriginPosition;

        public TransformTracker(Transform _transformToTrack, bool trackInRealTime)
        {
            transformToTrack = _transformToTrack;
            Is2DTransform = trackInRealTime;

            // Taken once, so the projected branch ignores later moves of the tracked transform.
            v3OriginPosition = transformToTrack.position;
        }

        public Vector3 GetTransformVector()
        {
            if (Is2DTransform)
            {
                return transformToTrack.position;
            }
            else
            {
                return Camera.main.WorldToScreenPoint(v3OriginPosition);
            }
        }
        /// <summary>
        /// Turns a world-space height into screen pixels by projecting the origin and the raised
        /// origin and subtracting their screen y; in the live mode the value is returned unchanged.
        /// </summary>
        public float GetTransformOffsetCamBased(float YOffsetInWorldSpace)
        {
            if (Is2DTransform)
            {
                return YOffsetInWorldSpace;
            }
            else
            {
                Vector3 v3Start = v3OriginPosition;
                v3Start.y += YOffsetInWorldSpace;

                return Camera.main.WorldToScreenPoint(v3Start).y - Camera.main.WorldToScreenPoint(v3OriginPosition).y;
            }
        }
    }
    public float fCoinTargetYOffet;
    public AnimationCurve _acX;
    public AnimationCurve _acY;
    public AnimationCurve _acZ;
    public AnimationCurve Scale;
    [Header("Base vector")]
    public Vector2 BaseOffsetVector;
    public AnimationCurve BaseOffsetVectorAnimation;
    private Vector3 v3OriginPosition;
    public TransformTracker StartPoint;
    public TransformTracker EndPoint;
    public float CoinMovementTime = 4;

    public void Spawn(Transform transferStart, Transform transferEnd)
    {
        // With a missing end there is nothing to fly between, so the object goes straight back to
        // the pool.
        if (transferStart == null || transferEnd == null)
        {
            Reset();
            return;
        }

        // Both trackers are built with true, so they follow the live transform positions.
        StartPoint = new TransformTracker(transferStart, true);
        EndPoint = new TransformTracker(transferEnd, true);
        BaseOffsetVector = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f)) * BaseOffsetVector;

        gameObject.SetActive(true);
        StartCoroutine(MoveKey());
    }

    private IEnumerator MoveKey()
    {
        Vector3 curPosition = Vector3.zero;
        float timer = 0;
        while (timer < CoinMovementTime)
        {
            // Read every frame, so the path bends toward ends that move during the flight.
            Vector3 new_v3OriginPosition = StartPoint.GetTransformVector();
            Vector3 new_v3TragetPosition = EndPoint.GetTransformVector();

            timer += Time.deltaTime;
            // Gives a 0..1 fraction clamped at both ends: with CoinMovementTime 4 and timer 1 the
            // fraction is 0.25, and an overshoot on the last frame still gives 1.
            float time = Mathf.InverseLerp(0, CoinMovementTime, timer);
            curPosition.x = Mathf.Lerp(new_v3OriginPosition.x, new_v3TragetPosition.x, _acX.Evaluate(time));
            curPosition.z = Mathf.Lerp(new_v3OriginPosition.z, new_v3TragetPosition.z, _acZ.Evaluate(time));
            curPosition.y = Mathf.Lerp(new_v3OriginPosition.y, new_v3TragetPosition.y, _acY.Evaluate(time));
            // Where the curve evaluates to 0 the key sits on the blended path; the offset only
            // moves it in X and Y.
            Vector2 BaseOffsetCalced = BaseOffsetVector * BaseOffsetVectorAnimation.Evaluate(time);
            curPosition += new Vector3(BaseOffsetCalced.x, BaseOffsetCalced.y, 0);
            transform.position = curPosition;

            yield return null;
        }
        // Runs once the timer reaches CoinMovementTime, after the last position was set.
        Reset();
    }

    public void Reset()
    {
        gameObject.SetActive(false);
        KeysPooler.InsertObject(gameObject);
    }
}
