// Stands in for the Unity engine: a joint's settings; there is no simulation.
namespace UnityEngine {
    public class ConfigurableJoint : Component {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        /// <summary>
        /// Motions start Locked here; a new Unity joint has them Free.
        /// </summary>
        public ConfigurableJointMotion xMotion;
        public ConfigurableJointMotion yMotion;
        public ConfigurableJointMotion zMotion;
        public ConfigurableJointMotion angularXMotion;
        public ConfigurableJointMotion angularYMotion;
        public ConfigurableJointMotion angularZMotion;
        public JointDrive angularXDrive;
        public JointDrive angularYZDrive;
        public Vector3 targetAngularVelocity;
        public Quaternion targetRotation = Quaternion.identity;
    }
}
