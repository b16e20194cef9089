// Stands in for the Unity engine: game time, which grows by deltaTime each frame.
namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }

        public static float deltaTime {
            get { return 0.02f; }
        }
    }
}
