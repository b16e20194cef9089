// Stands in for the Unity engine: the console, as lines on standard output.
using System;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }
}
