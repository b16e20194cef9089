// Stands in for the Unity engine: a scene object with its components and active state.
using System.Collections.Generic;

namespace UnityEngine {
    public class GameObject : Object {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            All.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            FillLists(component);
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found && !component.destroyed) {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() {
            var found = new List<T>();
            foreach (Component component in components) {
                if (component is T t && !component.destroyed) {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Looks at this object first, then down through its children in order.
        /// </summary>
        public T GetComponentInChildren<T>() {
            // Inactive objects are searched too here; Unity's call without arguments returns only
            // components on active objects.
            T found = GetComponent<T>();
            if (found != null) {
                return found;
            }
            foreach (Transform child in transform.children) {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }
    }
}
