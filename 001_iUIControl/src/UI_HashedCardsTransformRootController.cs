using UnityEngine;

/// <summary>
/// Parent of the stashed cards that move into the hand at the next level.
/// </summary>
public class UI_HashedCardsTransformRootController : MonoBehaviour
{
    public static UI_HashedCardsTransformRootController instance = null;

    public float HashedCardMovementTime;

    void Awake()
    {
        instance = this;
    }

    public static void sDoPermanentDestroy()
    {
    }
}
