using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part made of several blocks, one per cell: an engine, a driver seat or a jet engine.
/// </summary>
public class MultiBlock : MonoBehaviour {
    public Root Root;
    public List<Block> Blocks;

    public void SetRoot(Root root) {
        Root = root;
        foreach (Block block in Blocks) {
            block.Root = root;
            block.MultiBlock = this;
        }
    }

    public void SetGrounded(bool isGrounded) {
        foreach (Block block in Blocks) {
            block.IsGrounded = isGrounded;
        }
    }
}
