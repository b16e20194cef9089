// Stands in for the Unity engine: what every UnityEvent is; a copied object gets a new one, as
// listeners added at run time are not copied.
namespace UnityEngine.Events {
    public abstract class UnityEventBase {
    }
}
