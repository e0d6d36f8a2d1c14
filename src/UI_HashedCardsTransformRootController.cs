using UnityEngine;

/// <summary>
/// Parent of the stashed cards that move into the hand at the next level.
/// </summary>
public class UI_HashedCardsTransformRootController : MonoBehaviour
{
    public static UI_HashedCardsTransformRootController instance = null;

    public float HashedCardMovementTime = 0.5f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Removes every stashed card object.
    /// </summary>
    public static void sDoPermanentDestroy()
    {
        if (instance == null)
        {
            return;
        }
        foreach (Transform child in instance.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
