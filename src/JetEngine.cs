using UnityEngine;

/// <summary>
/// Pushes its root's rigid body along its forward; not wired to a seat, at MaxForce.
/// </summary>
public class JetEngine : MonoBehaviour {
    public float MaxForce;
    public float CurrentForce;
    public bool IsInputConnected;

    void FixedUpdate() {
        if (!IsInputConnected) {
            CurrentForce = MaxForce;
        }
        Rigidbody body = GetComponent<MultiBlock>().Root.GetComponent<Rigidbody>();
        if (body != null) {
            body.AddForce(transform.forward * CurrentForce * Consts.JetThrustMultiplier);
        }
    }
}
