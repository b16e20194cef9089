// Stands in for the Unity engine: how a joint lets an axis move.
namespace UnityEngine {
    public enum ConfigurableJointMotion {
        Locked,
        Free
    }
}
