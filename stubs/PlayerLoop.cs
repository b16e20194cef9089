// Stands in for the Unity engine: the frames that the host runs, and the scene's end.
using System;
using System.Collections.Generic;
using System.Reflection;
using TouchControlsKit;

namespace UnityEngine {
    public static class PlayerLoop {
        internal static readonly List<Object> ToDestroy = new List<Object>();

        /// <summary>
        /// Awake, then Start, once each for behaviours newly active in the hierarchy; then every
        /// Update, then every FixedUpdate; then time moves on and destroyed objects leave.
        /// </summary>
        public static void RunFrame() {
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours) {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy) {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy) {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (string method in new[] { "Update", "FixedUpdate" }) {
                foreach (MonoBehaviour behaviour in Behaviours()) {
                    if (behaviour.started && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed) {
                        Call(behaviour, method);
                    }
                }
            }
            Time.elapsed += 0.02;
            foreach (Object obj in ToDestroy.ToArray()) {
                Remove(obj);
            }
            ToDestroy.Clear();
            Input.EndFrame();
            TCKInput.EndFrame();
        }

        /// <summary>
        /// Ends the scene: every object is destroyed at once.
        /// </summary>
        public static void Clear() {
            foreach (GameObject gameObject in GameObject.All.ToArray()) {
                Remove(gameObject);
            }
            ToDestroy.Clear();
        }

        private static List<MonoBehaviour> Behaviours() {
            var result = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.All.ToArray()) {
                foreach (Component component in gameObject.components) {
                    if (component is MonoBehaviour behaviour) {
                        result.Add(behaviour);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// As Unity's console does, an exception in a script is printed and the frame goes on.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string method) {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try {
                info?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e) {
                Console.WriteLine(e.InnerException);
            }
        }

        private static void Remove(Object obj) {
            if (obj is GameObject gameObject) {
                foreach (Transform child in gameObject.transform.children.ToArray()) {
                    Remove(child.gameObject);
                }
                gameObject.transform.Attach(null);
                foreach (Component component in gameObject.components) {
                    component.destroyed = true;
                }
                GameObject.All.Remove(gameObject);
            }
            else if (obj is Component component) {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }
    }
}
