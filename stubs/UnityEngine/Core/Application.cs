/*
 * Stands in for UnityEngine.Application: version and persistentDataPath are settable by the host
 * and tests; OpenURL prints what it would open.
 */
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// A whole number, because the scripts read it with int.Parse.
        /// </summary>
        public static string version { get; set; } = "1";

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH when set, otherwise a folder under the system's temp folder.
        /// The folder is created when read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                    {
                        dataPath = Path.Combine(Path.GetTempPath(), "teenpatti-data");
                    }
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }
    }
}
