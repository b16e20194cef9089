/*
 * Links an extra collider to its owning Block for raycast lookups.
 */
using UnityEngine;

public class BlockProxy : MonoBehaviour {
    public Block Block;
}
