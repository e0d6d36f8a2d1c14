using Steamworks;
using UnityEngine;

/// <summary>
/// Reports achievements and stats to the Steam service.
/// </summary>
public class SteamClient : MonoBehaviour
{
    public const string ACH_LEVEL_10 = "ACH_LEVEL_10";
    public const string ACH_LEVEL_20 = "ACH_LEVEL_20";
    public const string ACH_LEVEL_30 = "ACH_LEVEL_30";
    public const string ACH_LEVEL_40 = "ACH_LEVEL_40";

    public static void scTriggerAchievement(string achievementName)
    {
        SteamUserStats.SetAchievement(achievementName);
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Adds one to the stat.
    /// </summary>
    public static void scTriggerStatINC(string statName)
    {
        int value;
        SteamUserStats.GetStat(statName, out value);
        SteamUserStats.SetStat(statName, value + 1);
        SteamUserStats.StoreStats();
    }
}
