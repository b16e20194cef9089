// Stands in for the Unity engine: a component that the frames can call.
namespace UnityEngine {
    public class Behaviour : Component {
    }
}
