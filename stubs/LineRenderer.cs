// Stands in for the Unity engine: a line's two ends and its material; nothing is drawn.
namespace UnityEngine {
    public class LineRenderer : Component {
        private readonly Vector3[] _positions = new Vector3[2];
        private Material _material;

        public Material material {
            get { return _material ?? (_material = new Material()); }
        }

        public void SetPosition(int index, Vector3 position) {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index) {
            return _positions[index];
        }
    }
}
