using UnityEngine;

/// <summary>
/// Reads the player's input and can lock the in-game and ESC input separately.
/// </summary>
public class CentralInput : MonoBehaviour
{
    public static void LockInGameInput(bool state)
    {
    }

    public static void LockESCInput(bool state)
    {
    }
}
