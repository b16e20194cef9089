// Stands in for the Unity engine: a material's colour.
namespace UnityEngine {
    public class Material {
        public Color color;

        public override string ToString() {
            return color.ToString();
        }
    }
}
