// Stands in for the Unity engine: where a ray met a collider.
namespace UnityEngine {
    public struct RaycastHit {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        /// <summary>
        /// The transform of the Rigidbody the collider is under, else the collider's own.
        /// </summary>
        public Transform transform {
            get {
                for (Transform t = collider.transform; t != null; t = t.parent) {
                    if (t.GetComponent<Rigidbody>() != null) {
                        return t;
                    }
                }
                return collider.transform;
            }
        }
    }
}
