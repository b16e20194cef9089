// Stands in for the Unity engine: a joint's drive settings.
using System.Globalization;

namespace UnityEngine {
    public struct JointDrive {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "spring {0}, damper {1}, force {2}", positionSpring, positionDamper, maximumForce);
        }
    }
}
