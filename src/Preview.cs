using UnityEngine;

/// <summary>
/// On a placing preview; its box is tested against placed parts and the ground, and boxes that
/// only touch do not count.
/// </summary>
public class Preview : MonoBehaviour {
    public bool IsCollided {
        get {
            BoxCollider box = GetComponent<BoxCollider>();
            Vector3 half = Vector3.Scale(box.size, transform.localScale) / 2;
            return Physics.OverlapBox(transform.TransformPoint(box.center), half, transform.rotation, LayerMask.GetMask("Default")).Length > 0;
        }
    }
}
