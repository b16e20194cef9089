// Stands in for the Unity engine: a 4D vector, converted to and from Vector3 (w = 0).
namespace UnityEngine {
    public struct Vector4 {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public float this[int index] {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : w; }
        }

        public static implicit operator Vector4(Vector3 v) {
            return new Vector4(v.x, v.y, v.z, 0);
        }

        public static implicit operator Vector3(Vector4 v) {
            return new Vector3(v.x, v.y, v.z);
        }
    }
}
