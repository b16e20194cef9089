using UnityEngine;

/// <summary>
/// On the ground's collider; Root is the object with the ground's Root.
/// </summary>
public class TerrainRootProxy : MonoBehaviour {
    public GameObject Root;
}
