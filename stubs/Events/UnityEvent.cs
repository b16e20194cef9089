// Stands in for the Unity engine: an event that calls its listeners in order.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public class UnityEvent : UnityEventBase {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) {
            _listeners.Add(call);
        }

        public void Invoke() {
            foreach (UnityAction call in _listeners.ToArray()) {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) {
            _listeners.Add(call);
        }

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in _listeners.ToArray()) {
                call(arg0);
            }
        }
    }
}
