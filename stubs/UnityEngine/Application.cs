// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    /// <summary>The running player: its data folder, quitting and opening addresses (logged, nothing opens).</summary>
    public static class Application
    {
        private static string dataPath;

        public static bool isPlaying { get { return true; } }

        /// <summary>The folder the game saves in; the host or a test sets it, else a folder under the system's temp.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>Set by the host or a test; the stand-in has no network.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    /// <summary>The screen size the UI lays out against.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
