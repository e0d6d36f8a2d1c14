/*
 * Flies a pooled coin sprite from a start point to an end point over CoinMovementTime seconds,
 * then hands it back to the pool. Spawn wraps both endpoints in TransformTracker objects and
 * starts the MoveCoin coroutine. Each frame the coroutine resamples both endpoints and places the
 * coin with per-axis animation curves, a scale curve and a steady Z spin. A 2D endpoint is read
 * from its transform's live position. A 3D endpoint is its captured world position projected to
 * the screen. A negative score is applied when the coin launches and a positive one when it
 * arrives; Reset deactivates the coin and returns it to CoinsPooler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Coin : MonoBehaviour
{
    public float fCoinTargetYOffet;
    /// <summary>
    /// The X, Y and Z curves map normalized time (0 to 1) to lerp progress between start and end.
    /// Scale is used only when the coin is not travelling between two 3D points.
    /// </summary>
    public AnimationCurve _acX, _acY, _acZ, Scale;
    [Header("Addition Y if both 3d")]
    public float AdditionHeightY;
    /// <summary>
    /// Used only when both endpoints are 3D. AdditionY scales an extra screen-space lift for an
    /// arc, and AdditionScale replaces Scale.
    /// </summary>
    public AnimationCurve AdditionY, AdditionScale;
    [Header("OptionalRotation")]
    public Vector2 MinMax;
    [ReadOnly]
    public float RotationSpeed, CurZRot;
    private Vector3 v3OriginPosition;
    public float CoinMovementTime = 4f;
    public TransformTracker StartPoint, EndPoint;
    public int ScoreToAdd = 0;
    public bool IsTransferBetween2_3DObjects = false;

    [System.Serializable]
    public class TransformTracker
    {
        public Transform transformToTrack;
        public bool Is2DTransform;
        public Vector3 v3OriginPosition;
        /// <summary>
        /// The second argument is stored as Is2DTransform, so Spawn passes the negation of its 3D
        /// flag. The world position is captured once, here.
        /// </summary>
        public TransformTracker(Transform _transformToTrack, bool trackInRealTime)
        {
            transformToTrack = _transformToTrack;
            Is2DTransform = trackInRealTime;
            v3OriginPosition = transformToTrack.position;
        }
        /// <summary>
        /// 2D endpoints follow their transform's current position. 3D endpoints project the
        /// captured position through the main camera on every call, so camera motion is followed
        /// but later movement of the 3D object is not.
        /// </summary>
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
        /// Converts a world-space height into a screen-pixel height at the captured point. Example:
        /// if the point projects to y=300 and the point raised by the offset projects to y=380, the
        /// result is 80. 2D trackers return the input unchanged.
        /// </summary>
        public float GetTransformOffsetCamBased(float YOffsetInWorldSpace)
        {
            if (Is2DTransform)
            {
                return YOffsetInWorldSpace;

            }
            else
            {
                Vector3 tempOffsetV3OriginPosition = v3OriginPosition;
                tempOffsetV3OriginPosition.y += YOffsetInWorldSpace;
                return Camera.main.WorldToScreenPoint(tempOffsetV3OriginPosition).y - Camera.main.WorldToScreenPoint(v3OriginPosition).y;
            }
        }
    }

    /// <summary>
    /// If either endpoint is null, the score is credited at once and the coin goes straight back to
    /// the pool without being shown or animated.
    /// </summary>
    public void Spawn(Transform transferStart, bool isStart3D, Transform transferEnd, bool isEnd3D, int ScoreValue)
    {
        if (transferStart == null || transferEnd == null)
        {
            MainGameDataController.sAddScore(ScoreValue);
            Reset();
            return;
        }
        StartPoint = new TransformTracker(transferStart, !isStart3D);
        EndPoint = new TransformTracker(transferEnd, !isEnd3D);
        ScoreToAdd = ScoreValue;
        IsTransferBetween2_3DObjects = isStart3D && isEnd3D;
        gameObject.SetActive(true);
        StartCoroutine(MoveCoin());
    }

    /// <summary>
    /// The speed is rolled once per instance, so a pooled coin keeps the same spin speed on every
    /// reuse.
    /// </summary>
    public void Awake()
    {
        RotationSpeed = Random.Range(MinMax.x, MinMax.y);
    }

    private IEnumerator MoveCoin()
    {
        Vector3 newVector3 = Vector3.zero, new_v3OriginPosition, new_v3TragetPosition;
        float timer = 0f;


        // A negative score is deducted at launch. A zero score plays the same launch sound as a
        // positive one and changes nothing on arrival.
        if (ScoreToAdd < 0)
        {
            MainGameDataController.sAddScore(ScoreToAdd);
            Statistics.sPlayCoinSound(false, false);
        }
        else if (ScoreToAdd > 0)
        {
            Statistics.sPlayCoinSound(true, true);
        }
        else
        {
            Statistics.sPlayCoinSound(true, true);
        }

        // Both endpoints are resampled every frame, so the coin keeps following targets that move
        // during the flight.
        while (timer < CoinMovementTime)
        {
            new_v3OriginPosition = StartPoint.GetTransformVector();
            new_v3TragetPosition = EndPoint.GetTransformVector();

            timer += Time.deltaTime;
            // InverseLerp clamps to 0..1. Example: with CoinMovementTime 4 and timer 1, time is
            // 0.25. The last pass has timer at or past 4, so every curve is evaluated at exactly
            // 1.
            float time = Mathf.InverseLerp(0, CoinMovementTime, timer);
            newVector3.x = Mathf.Lerp(new_v3OriginPosition.x, new_v3TragetPosition.x, _acX.Evaluate(time));
            newVector3.z = Mathf.Lerp(new_v3OriginPosition.z, new_v3TragetPosition.z, _acZ.Evaluate(time));
            newVector3.y = Mathf.Lerp(new_v3OriginPosition.y, new_v3TragetPosition.y, _acY.Evaluate(time));
            float curScale = 1f;
            if (IsTransferBetween2_3DObjects)
            {
                newVector3.y += AdditionY.Evaluate(time) * StartPoint.GetTransformOffsetCamBased(AdditionHeightY);
                curScale = AdditionScale.Evaluate(time);
                // Z scale stays at 1 so only the sprite's on-screen size changes.
                transform.localScale = new Vector3(curScale, curScale, 1f);
            }
            else
            {
                curScale = Scale.Evaluate(time);
                transform.localScale = new Vector3(curScale, curScale, 1f);
            }
            transform.position = newVector3;
            // CurZRot is never reset, so the angle carries over between reuses of the same pooled
            // coin.
            CurZRot = CurZRot + RotationSpeed * Time.deltaTime;
            transform.localRotation = Quaternion.Euler(0, 0, CurZRot);
            yield return null;
        }
        if (ScoreToAdd > 0)
        {
            MainGameDataController.sAddScore(ScoreToAdd);
            Statistics.sPlayCoinSound(true, false);
        }
        else if (ScoreToAdd < 0)
        {
            Statistics.sPlayCoinSound(false, true);
        }
        Reset();
    }

    /// <summary>
    /// Deactivating the GameObject stops any running coroutine. Spawn's null-endpoint exit also
    /// ends here.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
        CoinsPooler.InsertObject(this.gameObject);
    }
}
