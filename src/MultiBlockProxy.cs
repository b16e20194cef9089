using UnityEngine;

/// <summary>
/// Placed on extra colliders so a raycast hit can be traced back to the multi-block that owns them.
/// </summary>
public class MultiBlockProxy : MonoBehaviour {
    public MultiBlock MultiBlock;
}
