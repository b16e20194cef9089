// Stands in for the Unity engine: what a ray or an overlap test can hit.
namespace UnityEngine {
    public class Collider : Component {
    }
}
