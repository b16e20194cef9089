// Stands in for the Unity engine: keys and the mouse wheel, as the host holds them.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        private static readonly Dictionary<KeyCode, int> Held = new Dictionary<KeyCode, int>();
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static float _scrollWheel;

        /// <summary>
        /// For the host: holds the key for the given number of frames, starting with the next one.
        /// </summary>
        public static void Hold(KeyCode key, int frames) {
            Held[key] = frames;
            Pressed.Add(key);
        }

        /// <summary>
        /// For the host: turns the mouse wheel for the next frame.
        /// </summary>
        public static void Scroll(float amount) {
            _scrollWheel = amount;
        }

        public static bool GetKey(KeyCode key) {
            return Held.ContainsKey(key);
        }

        /// <summary>
        /// True only in the first frame that the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) {
            return Pressed.Contains(key);
        }

        public static float GetAxis(string axisName) {
            return axisName == "Mouse ScrollWheel" ? _scrollWheel : 0;
        }

        internal static void EndFrame() {
            Pressed.Clear();
            _scrollWheel = 0;
            foreach (KeyCode key in new List<KeyCode>(Held.Keys)) {
                if (--Held[key] <= 0) {
                    Held.Remove(key);
                }
            }
        }
    }
}
