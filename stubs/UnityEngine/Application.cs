// Plain stand-in for the Unity engine (not rebuilt here): the application. OpenURL is recorded and
// printed, there is no browser here; Quit asks wantsToQuit first.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static event Func<bool> wantsToQuit;
        internal static bool quitting;
        static string dataPath = "persistent";

        /// <summary>
        /// Always true here, unlike Unity, where the Editor outside Play mode gives false.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Starts as a fixed relative folder, unlike Unity's per-platform user data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            internal set { dataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string lastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            if (wantsToQuit != null)
            {
                foreach (Func<bool> ask in wantsToQuit.GetInvocationList())
                {
                    if (!ask())
                    {
                        return;
                    }
                }
            }
            quitting = true;
        }

        internal static void Reset()
        {
            wantsToQuit = null;
            quitting = false;
            lastOpenedURL = null;
        }
    }
}
