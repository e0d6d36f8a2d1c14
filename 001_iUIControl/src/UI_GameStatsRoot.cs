using UnityEngine;

/// <summary>
/// The top stats panel: island level, score, next level score, level and island progress, the
/// wonder icon and level-up particles.
/// </summary>
public class UI_GameStatsRoot : MonoBehaviour
{
    public static void sSetWwImage(bool state)
    {
    }

    public static void SetIlandLevel(int level)
    {
    }

    public static void SetScore(int score)
    {
    }

    public static void SetNextIlandLevelScore(int score)
    {
    }

    public static void SetILevelProgress(float value)
    {
    }

    public static void SetILevelProgress_Preview(float value)
    {
    }

    public static void SetIlandProgress(float value, bool wwMode)
    {
    }

    public static void sPlayNewLevelParticles()
    {
    }

    public static void sPlayNewSubLevelParticles()
    {
    }
}
