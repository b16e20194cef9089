// Stands in for the Unity engine: game time, which grows by deltaTime each frame.
namespace UnityEngine {
    public static class Time {
        internal static double elapsed;

        public static float time {
            get { return (float) elapsed; }
        }

        public static float deltaTime {
            get { return 0.02f; }
        }
    }
}
