// Stand-in for the engine's Application: the data folder (environment variable UNITY_STANDIN_DATA, else ~/.unity-standin/data), platform, editor flag and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: set by Quit(), so that the host can see that the game asked to quit.
        public static bool quitRequested;

        // The folder for saved data; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isEditor => false;

        // Android unless the host sets another one (the setter is stand-in only).
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static void Quit() { quitRequested = true; }
    }
}
