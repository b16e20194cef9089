// Stands in for the Unity engine: a script; PlayerLoop calls its Awake, Start, Update and
// FixedUpdate, private ones too.
namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;
    }
}
