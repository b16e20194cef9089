// Stands in for the Unity engine: position, rotation and scale under a parent.
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        /// <summary>
        /// Setting the parent keeps the world pose.
        /// </summary>
        public Transform parent {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent) {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
            if (newParent != null) {
                Vector3 parentScale = newParent.lossyScale;
                worldScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            localScale = worldScale;
        }

        internal void Attach(Transform newParent) {
            if (_parent != null) {
                _parent.children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null) {
                newParent.children.Add(this);
            }
        }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        private Vector3 lossyScale {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 forward {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            if (_parent != null) {
                point = _parent.InverseTransformPoint(point);
            }
            Vector3 local = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 TransformVector(Vector3 vector) {
            Vector3 inParent = localRotation * Vector3.Scale(localScale, vector);
            return _parent == null ? inParent : _parent.TransformVector(inParent);
        }

        public Vector3 TransformDirection(Vector3 direction) {
            return rotation * direction;
        }
    }
}
