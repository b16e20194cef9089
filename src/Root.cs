using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One rigid body's grid of blocks: the ground's, a vehicle's, or the body across a bearing.
/// </summary>
public class Root : MonoBehaviour {
    public Dictionary<Point, Block> Blocks = new Dictionary<Point, Block>();

    public void Put(Block block) {
        block.Root = this;
        block.PointInRoot = GetPoint(block.transform.position);
        Blocks[block.PointInRoot] = block;
    }

    public void Put(MultiBlock multiBlock) {
        foreach (Block block in multiBlock.Blocks) {
            Put(block);
        }
    }

    public void Delete(Block block) {
        if (Blocks.TryGetValue(block.PointInRoot, out Block kept) && kept == block) {
            Blocks.Remove(block.PointInRoot);
        }
    }

    public void DeleteMultiblock(MultiBlock multiBlock) {
        foreach (Block block in multiBlock.Blocks) {
            Delete(block);
        }
    }

    /// <summary>
    /// The block whose cell holds the hit point moved a quarter back against the normal, or null
    /// when there is none or that face is blocked.
    /// </summary>
    public Block GetBlockFromMultiBlock(Vector3 point, Vector3 normal) {
        Block block;
        if (!Blocks.TryGetValue(GetPoint(point - normal * (Consts.BlockSize / 2)), out block) || block.IsNormalBlocked(normal)) {
            return null;
        }
        return block;
    }

    private Point GetPoint(Vector3 worldPosition) {
        Vector3 local = transform.InverseTransformPoint(worldPosition) / Consts.BlockSize;
        return new Point(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), Mathf.FloorToInt(local.z));
    }
}
