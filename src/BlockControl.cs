/*
 * Runs BlockPreviewUpdater on each fixed update. On use, it copies Prefab at the preview's pose
 * under the target's Root, records the copy with Root.Put, and plays its place sound through the
 * shared AudioSource.
 */
using UnityEngine;

/// <summary>
/// Places a block at the preview: on the target block's root, on the ground, or, where the target
/// face holds a bearing, on a new jointed body.
/// </summary>
public class BlockControl : IControl {
    public GameObject Preview;
    public GameObject Prefab;
    public BlockPreviewUpdater PreviewUpdater;
    public AudioSource AudioSource;

    public void OnEnter() {

    }

    public void onExit() {
        Preview.SetActive(false);
    }

    public void OnFixedUpdate() {
        PreviewUpdater.FixedUpdate();
    }

    public void OnUse() {
        if (!Preview.activeSelf) {
            return;
        }
        Preview preview = Preview.GetComponentInChildren<Preview>();
        // A preview without a Preview component, or one that is colliding, blocks placement.
        if (preview == null || preview.IsCollided) {
            return;
        }

        Transform target = PreviewUpdater.TargetObject;
        Block targetBlock = target.GetComponent<Block>();
        // A hit on a BlockProxy collider is resolved to the block in its Block field.
        if (targetBlock == null && target.GetComponent<BlockProxy>() != null) {
            targetBlock = target.GetComponent<BlockProxy>().Block;
        }
        // A target that is neither a block nor a proxy is taken as ground and must carry a
        // TerrainRootProxy.
        Root root = targetBlock != null ? targetBlock.Root : target.GetComponent<TerrainRootProxy>().Root.GetComponent<Root>();

        Preview.SetActive(false);
        GameObject blockObject = Object.Instantiate(Prefab, Preview.transform.position, Preview.transform.rotation, root.transform);
        Block block = blockObject.GetComponent<Block>();
        if (targetBlock == null) {
            block.IsGrounded = true;
        }
        else if (!targetBlock.IsTherePlaceForNewBearing(blockObject)) {
            root = MultiblockControl.MakeJointedRoot(targetBlock, blockObject);
            blockObject.transform.parent = root.transform;
        }
        root.Put(block);

        AudioSource.clip = block.PlaceSound;
        AudioSource.Play();
    }
}
