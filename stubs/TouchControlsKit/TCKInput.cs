// Stands in for TouchControlsKit: the touch actions, as the host holds them.
using System.Collections.Generic;

namespace TouchControlsKit {
    public static class TCKInput {
        private static readonly Dictionary<string, int> Held = new Dictionary<string, int>();
        private static readonly HashSet<string> Pressed = new HashSet<string>();

        /// <summary>
        /// For the host: holds the action for the given number of frames, starting with the next one.
        /// </summary>
        public static void Hold(string actionName, int frames) {
            Held[actionName] = frames;
            Pressed.Add(actionName);
        }

        /// <summary>
        /// Press while held; Down only in the first frame.
        /// </summary>
        public static bool GetAction(string actionName, EActionEvent actionEvent) {
            return actionEvent == EActionEvent.Down ? Pressed.Contains(actionName) : Held.ContainsKey(actionName);
        }

        internal static void EndFrame() {
            Pressed.Clear();
            foreach (string actionName in new List<string>(Held.Keys)) {
                if (--Held[actionName] <= 0) {
                    Held.Remove(actionName);
                }
            }
        }
    }
}
