// Stand-in for Unity's UnityEngine.Application: data paths from settings, product identity, OpenURL printed to stdout.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Env FURFIGHT_DATA, else ./FurFightData; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("FURFIGHT_DATA");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "FurFightData" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string productName => "FurFight";
        public static string bundleIdentifier => "com.pelderex.furfight";
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool isMobilePlatform => false;

        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);

        /// <summary>Engine.Quit: OnApplicationQuit, then the loaded objects are destroyed; the host decides when to stop.</summary>
        public static void Quit() => Engine.Quit();
    }
}
