// Stands in for the Unity engine: float math.
using System;

namespace UnityEngine {
    public static class Mathf {
        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Min(float a, float b) {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b) {
            return Math.Max(a, b);
        }

        public static float Floor(float f) {
            return (float) Math.Floor(f);
        }

        public static int FloorToInt(float f) {
            return (int) Math.Floor(f);
        }
    }
}
