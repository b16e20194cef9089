// Stands in for the Unity engine: rays and overlap tests against the box colliders of objects
// active in the hierarchy; there is no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Physics {
        /// <summary>
        /// The nearest box whose layer is in the mask; a ray that starts inside a box does not hit
        /// it. The normal is the world normal of the face the ray enters.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (BoxCollider box in Boxes(layerMask)) {
                Transform t = box.transform;
                Vector3 half = box.size / 2;
                Vector3 o = t.InverseTransformPoint(origin) - box.center;
                Vector3 d = t.InverseTransformPoint(origin + dir) - box.center - o;
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool missed = false;
                for (int axis = 0; axis < 3 && !missed; axis++) {
                    float oa = Get(o, axis), da = Get(d, axis), ha = Get(half, axis);
                    if (Math.Abs(da) < 1e-9f) {
                        missed = oa < -ha || oa > ha;
                        continue;
                    }
                    float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                    if (Math.Min(t1, t2) > enter) {
                        enter = Math.Min(t1, t2);
                        normal = Axis(axis) * (da > 0 ? -1 : 1);
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (missed || enter > exit || enter < 0 || enter > maxDistance || (found && enter >= hitInfo.distance)) {
                    continue;
                }
                found = true;
                hitInfo = new RaycastHit {
                    point = origin + dir * enter,
                    normal = t.TransformDirection(normal),
                    distance = enter,
                    collider = box
                };
            }
            return found;
        }

        /// <summary>
        /// Boxes that only touch do not overlap.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) {
            var result = new List<Collider>();
            Vector3[] axesA = { orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward };
            foreach (BoxCollider box in Boxes(layerMask)) {
                Transform t = box.transform;
                Vector3 halfB = Vector3.Scale(box.size / 2, new Vector3(t.TransformVector(Vector3.right).magnitude, t.TransformVector(Vector3.up).magnitude, t.TransformVector(Vector3.forward).magnitude));
                Vector3[] axesB = { t.right, t.up, t.forward };
                Vector3 between = t.TransformPoint(box.center) - center;
                var axes = new List<Vector3>(axesA);
                axes.AddRange(axesB);
                foreach (Vector3 a in axesA) {
                    foreach (Vector3 b in axesB) {
                        axes.Add(Vector3.Cross(a, b));
                    }
                }
                bool separated = false;
                foreach (Vector3 axis in axes) {
                    if (axis.magnitude < 1e-4f) {
                        continue;
                    }
                    Vector3 n = axis.normalized;
                    float reach = Extent(n, axesA, halfExtents) + Extent(n, axesB, halfB);
                    if (Math.Abs(Vector3.Dot(between, n)) >= reach - 1e-3f) {
                        separated = true;
                        break;
                    }
                }
                if (!separated) {
                    result.Add(box);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Only BoxCollider components are tested; Unity's queries cover every collider type.
        /// </summary>
        private static IEnumerable<BoxCollider> Boxes(int layerMask) {
            foreach (GameObject gameObject in GameObject.All.ToArray()) {
                if (gameObject.activeInHierarchy && (layerMask & (1 << gameObject.layer)) != 0) {
                    foreach (Component component in gameObject.components) {
                        if (component is BoxCollider box && !box.destroyed) {
                            yield return box;
                        }
                    }
                }
            }
        }

        private static float Extent(Vector3 n, Vector3[] axes, Vector3 half) {
            return Math.Abs(Vector3.Dot(n, axes[0])) * half.x + Math.Abs(Vector3.Dot(n, axes[1])) * half.y + Math.Abs(Vector3.Dot(n, axes[2])) * half.z;
        }

        private static float Get(Vector3 v, int axis) {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static Vector3 Axis(int axis) {
            return axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
        }
    }
}
