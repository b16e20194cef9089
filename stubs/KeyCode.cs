// Stands in for the Unity engine: the keys that the game and its scene use.
namespace UnityEngine {
    public enum KeyCode {
        A,
        D,
        E,
        I,
        Q,
        R,
        S,
        W,
        X,
        Z
    }
}
