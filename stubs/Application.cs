// Stands in for the Unity engine: the app's identity and folders; opening a URL prints it.
using System;
using System.IO;

namespace UnityEngine {
    public static class Application {
        public static string identifier = "com.example.vehiclebuilder";

        public static string persistentDataPath {
            get { return Path.Combine(Path.GetTempPath(), identifier); }
        }

        public static void OpenURL(string url) {
            Console.WriteLine("open url: " + url);
        }
    }
}
