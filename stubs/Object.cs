// Stands in for the Unity engine: UnityEngine.Object, with Instantiate, Destroy and the null
// comparison that treats a destroyed object as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
    public class Object {
        private string _name;
        internal bool destroyed;

        public virtual string name {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return o != null;
        }

        /// <summary>
        /// Plain reference equality here, so a destroyed object does not equal null; Unity's Equals
        /// treats it as null, as == does.
        /// </summary>
        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// The objects of the scene that are or carry a T, inactive ones too when asked for.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
            var found = new List<T>();
            foreach (GameObject gameObject in GameObject.All) {
                if (!includeInactive && !gameObject.activeInHierarchy) {
                    continue;
                }
                if (gameObject is T t) {
                    found.Add(t);
                }
                foreach (Component component in gameObject.components) {
                    if (component is T c) {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static GameObject Instantiate(GameObject original) {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the object with its children and components; a reference to anything inside the
        /// original points to its copy, and the copy keeps the original's local pose under parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent) {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, copies);
            foreach (var pair in copies) {
                if (pair.Key is Component component) {
                    // Every public field is copied, and no private one; Unity skips NonSerialized
                    // and unserializable fields and copies private ones marked SerializeField.
                    foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                        field.SetValue(pair.Value, Map(field.GetValue(component), copies));
                    }
                    FillLists((Component) pair.Value);
                }
            }
            clone.name = original.name + "(Clone)";
            clone.transform.Attach(parent);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            return Instantiate(original, position, rotation, null);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            GameObject clone = Instantiate(original, parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// The object leaves at the end of the frame, as in Unity.
        /// </summary>
        public static void Destroy(Object obj) {
            PlayerLoop.ToDestroy.Add(obj);
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            foreach (Component component in original.components) {
                if (!(component is Transform)) {
                    var copy = (Component) Activator.CreateInstance(component.GetType());
                    clone.Attach(copy);
                    copies[component] = copy;
                }
            }
            foreach (Transform child in original.transform.children) {
                Copy(child.gameObject, copies).transform.Attach(clone.transform);
            }
            return clone;
        }

        private static object Map(object value, Dictionary<Object, Object> copies) {
            if (value is Object obj) {
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is UnityEventBase) {
                return Activator.CreateInstance(value.GetType());
            }
            if (value is Array array) {
                var copy = (Array) array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(Map(copy.GetValue(i), copies), i);
                }
                return copy;
            }
            if (value is IList list) {
                var copy = (IList) Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(Map(item, copies));
                }
                return copy;
            }
            // Any other reference, such as a Dictionary or a serializable class, is shared with
            // the original; Unity would give the copy an empty Dictionary from its initializer and
            // its own copy of a serializable class.
            return value;
        }

        /// <summary>
        /// As Unity's serializer does, no public list or array field of a component is left null.
        /// </summary>
        internal static void FillLists(Component component) {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                if (field.GetValue(component) != null) {
                    continue;
                }
                if (field.FieldType.IsArray) {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (typeof(IList).IsAssignableFrom(field.FieldType)) {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }
}
