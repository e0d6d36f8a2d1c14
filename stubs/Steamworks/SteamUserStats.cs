// Plain stand-in for the Steam service (Steamworks.NET names, not rebuilt here): achievements and stats kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achievements = new HashSet<string>();
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        public static bool SetAchievement(string name)
        {
            achievements.Add(name);
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = achievements.Contains(name);
            return true;
        }

        /// <summary>
        /// A stat that was never set reads 0.
        /// </summary>
        public static bool GetStat(string name, out int value)
        {
            stats.TryGetValue(name, out value);
            return true;
        }

        public static bool SetStat(string name, int value)
        {
            stats[name] = value;
            return true;
        }

        /// <summary>
        /// Everything is kept in memory already, so there is nothing to send.
        /// </summary>
        public static bool StoreStats()
        {
            return true;
        }
    }
}
