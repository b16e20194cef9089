/*
 * BearingPreviewUpdater tracks the target on each fixed update. On use, the control copies Prefab
 * at the preview's pose as a child of the targeted block, then hands the copy to that block
 * through SetBearing.
 */
using UnityEngine;

/// <summary>
/// Places a bearing at the preview on the target block's face.
/// </summary>
public class BearingControl : IControl {
    public GameObject Preview;
    public GameObject Prefab;
    public BearingPreviewUpdater PreviewUpdater;

    public void OnEnter() {

    }

    public void onExit() {
        Preview.SetActive(false);
    }

    public void OnFixedUpdate() {
        PreviewUpdater.FixedUpdate();
    }

    public void OnUse() {
        // Does nothing while the preview is hidden, which both exiting the tool and the previous
        // placement cause.
        if (!Preview.activeSelf) {
            return;
        }
        Block block = PreviewUpdater.TargetObject.GetComponent<Block>();
        Preview.SetActive(false);
        GameObject bearing = Object.Instantiate(Prefab, Preview.transform.position, Preview.transform.rotation, block.transform);
        block.SetBearing(bearing);
    }
}
