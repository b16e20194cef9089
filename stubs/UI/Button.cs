// Stands in for the Unity engine: a UI button; the host presses it through onClick.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Button : Component {
        public UnityEvent onClick = new UnityEvent();
    }
}
