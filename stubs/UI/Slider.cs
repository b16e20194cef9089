// Stands in for the Unity engine: a UI slider whose value stays within its range and whose
// changes fire onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Slider : Component {
        public float minValue;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float _value;

        public float value {
            get { return _value; }
            set {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped != _value) {
                    _value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}
