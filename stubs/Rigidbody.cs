// Stands in for the Unity engine: a rigid body's settings; there is no simulation, so AddForce
// only keeps the last force.
namespace UnityEngine {
    public class Rigidbody : Component {
        public float mass = 1;
        public Vector3 lastForce;

        public void AddForce(Vector3 force) {
            lastForce = force;
        }
    }
}
