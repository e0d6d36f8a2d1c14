/*
 * Game code pushes values into the top stats panel through static setters that reach one instance;
 * each returns without effect if no instance has woken. Texts show integers, sliders take raw
 * values, and the particle objects restart by being switched off and on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top stats panel: island level, score, next level score, level and island progress, the
/// wonder icon and level-up particles.
/// </summary>
public class UI_GameStatsRoot : MonoBehaviour
{
    public static UI_GameStatsRoot instance = null;

    public TextMeshProUGUI IlandLevelText;
    public TextMeshProUGUI ScoreText;
    public TextMeshProUGUI NextIlandLevelScoreText;

    /// <summary>
    /// The preview slider is set apart from the actual level progress, so both can be shown at
    /// once.
    /// </summary>
    public Slider ILevelProgress;
    public Slider ILevelProgress_Preview;
    public Slider IlandProgress;

    public GameObject WwImage;

    /// <summary>
    /// Played by switching them off and on again.
    /// </summary>
    public GameObject NewLevelParticles;
    public GameObject NewSubLevelParticles;

    void Awake()
    {
        // The first instance to wake keeps the slot; a later one is not registered and the setters
        // never reach it.
        if (instance == null)
        {
            instance = this;
        }
    }

    public static void sSetWwImage(bool state)
    {
        if (instance == null)
        {
            return;
        }
        instance.WwImage.SetActive(state);
    }

    public static void SetIlandLevel(int level)
    {
        if (instance == null)
        {
            return;
        }
        // Plain integer text, with no formatting or localization.
        instance.IlandLevelText.text = level.ToString();
    }

    public static void SetScore(int score)
    {
        if (instance == null)
        {
            return;
        }
        instance.ScoreText.text = score.ToString();
    }

    public static void SetNextIlandLevelScore(int score)
    {
        if (instance == null)
        {
            return;
        }
        instance.NextIlandLevelScoreText.text = score.ToString();
    }

    public static void SetILevelProgress(float value)
    {
        if (instance == null)
        {
            return;
        }
        instance.ILevelProgress.value = value;
    }

    public static void SetILevelProgress_Preview(float value)
    {
        if (instance == null)
        {
            return;
        }
        instance.ILevelProgress_Preview.value = value;
    }

    public static void SetIlandProgress(float value, bool wwMode)
    {
        if (instance == null)
        {
            return;
        }
        instance.IlandProgress.value = value;
    }

    public static void sPlayNewLevelParticles()
    {
        if (instance == null)
        {
            return;
        }
        // Switching off first makes the following activation enable the object anew, which
        // restarts the particles even if they were still playing.
        instance.NewLevelParticles.SetActive(false);
        instance.NewLevelParticles.SetActive(true);
    }

    public static void sPlayNewSubLevelParticles()
    {
        if (instance == null)
        {
            return;
        }
        // Same restart as above, for the sub-level effect.
        instance.NewSubLevelParticles.SetActive(false);
        instance.NewSubLevelParticles.SetActive(true);
    }
}
