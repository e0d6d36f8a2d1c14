/*
 * Swings every controlled transform back and forth around its local y axis, in edit mode as well
 * as in play. Update moves curTime between 0 and LoopTime, flipping direction at each end. It maps
 * curTime / LoopTime through RotationCurve to a yaw between MinRotation and MaxRotation.
 */
using UnityEngine;

[ExecuteAlways]
public class FountainRotator : MonoBehaviour
{
    float curTime;
    public AnimationCurve RotationCurve;
    public Transform[] ControlledObjects;

    public float MinRotation = 20f;
    public float MaxRotation = 85f;
    public float LoopTime = 5f;

    bool direction;

    public void Awake()
    {
        curTime = 0f;
        // Starting at 0 while moving down means the first Update flips the direction at once, so
        // the swing effectively starts by rising.
        direction = false;
    }

    private void Update()
    {
        if (direction)
        {
            curTime += Time.deltaTime;
            if (curTime > LoopTime)
            {
                direction = false;
            }
        }
        else
        {
            curTime -= Time.deltaTime;
            if (curTime <= 0f)
            {
                direction = true;
            }
        }

        if (ControlledObjects == null ) return;
        if (RotationCurve == null) return;

        for (int i = 0; i < ControlledObjects.Length; i++)
        {
            ControlledObjects[i].localRotation = Quaternion.Euler(0, Mathf.Lerp (MinRotation, MaxRotation, RotationCurve.Evaluate(Mathf.Clamp01(curTime / LoopTime))), 0);
        }
    }
}
