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
        if (preview == null || preview.IsCollided) {
            return;
        }

        Transform target = PreviewUpdater.TargetObject;
        Block targetBlock = target.GetComponent<Block>();
        if (targetBlock == null && target.GetComponent<BlockProxy>() != null) {
            targetBlock = target.GetComponent<BlockProxy>().Block;
        }
        Root root = targetBlock != null ? targetBlock.Root : target.GetComponent<TerrainRootProxy>().Root.GetComponent<Root>();

        Preview.SetActive(false);
        GameObject blockObject = Object.Instantiate(Prefab, Preview.transform.position, Preview.transform.rotation, root.transform);
        Block block = blockObject.GetComponent<Block>();
        if (targetBlock == null) {
            block.IsGrounded = true;
        }
        else if (!targetBlock.IsTherePlaceForNewBearing(blockObject)) {
            root = MakeJointedRoot(targetBlock, targetBlock.GetBearing(blockObject.transform));
            blockObject.transform.parent = root.transform;
        }
        root.Put(block);

        AudioSource.clip = block.PlaceSound;
        AudioSource.Play();
    }

    /// <summary>
    /// A new body at the target root's pose, joined to it as MultiblockControl joins its one: only
    /// the axis nearest the bearing's forward is free, and the joint is kept under that side.
    /// </summary>
    private Root MakeJointedRoot(Block targetBlock, GameObject bearingObject) {
        GameObject body = new GameObject("object");
        Root root = body.AddComponent<Root>();
        body.AddComponent<Rigidbody>();
        body.transform.position = targetBlock.Root.transform.position;
        body.transform.rotation = targetBlock.Root.transform.rotation;

        ConfigurableJoint joint = body.AddComponent<ConfigurableJoint>();
        joint.connectedBody = targetBlock.Root.GetComponent<Rigidbody>();
        joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularXMotion = joint.angularYMotion = joint.angularZMotion = ConfigurableJointMotion.Locked;

        Vector3 axis = bearingObject.transform.forward;
        Transform bodyTransform = body.transform;
        if (Vector3.Dot(axis, bodyTransform.forward) > 0.7f) {
            joint.angularZMotion = ConfigurableJointMotion.Free;
            targetBlock.ForwardBearingJoint = joint;
        } else if (Vector3.Dot(axis, -bodyTransform.forward) > 0.7f) {
            joint.angularZMotion = ConfigurableJointMotion.Free;
            targetBlock.BackBearingJoint = joint;
        } else if (Vector3.Dot(axis, bodyTransform.right) > 0.7f) {
            joint.angularXMotion = ConfigurableJointMotion.Free;
            targetBlock.RightBearingJoint = joint;
        } else if (Vector3.Dot(axis, -bodyTransform.right) > 0.7f) {
            joint.angularXMotion = ConfigurableJointMotion.Free;
            targetBlock.LeftBearingJoint = joint;
        } else if (Vector3.Dot(axis, bodyTransform.up) > 0.7f) {
            joint.angularYMotion = ConfigurableJointMotion.Free;
            targetBlock.UpBearingJoint = joint;
        } else if (Vector3.Dot(axis, -bodyTransform.up) > 0.7f) {
            joint.angularYMotion = ConfigurableJointMotion.Free;
            targetBlock.DownBearingJoint = joint;
        }

        Bearing bearing = bearingObject.GetComponentInChildren<Bearing>();
        JointDrive drive = bearing.IsControlledByEngine ? Consts.EngineOnDrive
            : bearing.IsControlledBySeat ? Consts.ControlledBySeatDrive : Consts.EngineNeutralDrive;
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
        joint.anchor = bodyTransform.InverseTransformPoint(targetBlock.transform.position);
        return root;
    }
}
