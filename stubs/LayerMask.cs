// Stands in for the Unity engine: layer bits; the scene names the layers in LayerNames.
namespace UnityEngine {
    public struct LayerMask {
        public static readonly string[] LayerNames = new string[32];
        public int value;

        static LayerMask() {
            // Only Default is named; Unity also predefines layers such as Water and UI.
            LayerNames[0] = "Default";
        }

        public static implicit operator int(LayerMask mask) {
            return mask.value;
        }

        public static implicit operator LayerMask(int value) {
            return new LayerMask { value = value };
        }

        public static int NameToLayer(string layerName) {
            return System.Array.IndexOf(LayerNames, layerName);
        }

        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            foreach (string layerName in layerNames) {
                int layer = NameToLayer(layerName);
                if (layer >= 0) {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
