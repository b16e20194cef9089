/*
 * Runs the multiblock placing tool. Each fixed update refreshes the preview through
 * MultiBlockPreviewUpdater, and exiting hides it. On use, an active preview that is not colliding
 * becomes an instance of the prefab at the preview's pose. It is attached to one of three roots:
 * the hit block's own root, a new root jointed to that block by MakeJointedRoot, or the terrain
 * root, marked grounded. It is then registered with that root through Put.
 */
using UnityEngine;

public class MultiblockControl : IControl {
	public GameObject Preview;
	public GameObject Prefab;

	public MultiBlockPreviewUpdater PreviewUpdater;
	public void OnEnter() {
		
	}

	public void onExit() {
		Preview.SetActive(false);
	}

	public void OnFixedUpdate() {
		PreviewUpdater.FixedUpdate();
	}

	public void OnUse() {
		if (Preview.activeSelf) {
			Preview preview = Preview.GetComponentInChildren<Preview>();
            // Placement needs a Preview component under the preview object. Without one, or while
            // it collides, use does nothing.
            if (preview == null) return;
			if (preview.IsCollided) {
				return;
			}
			// The parent defaults to the hit transform and is replaced by the terrain root or the
			// hit block's root below.
			Transform parent = PreviewUpdater.TargetObject;
            if (PreviewUpdater.TargetObject.tag.Equals("Terrain")) {
				parent = PreviewUpdater.TargetObject.GetComponent<TerrainRootProxy>().Root.transform;
            }
			Block blockHit = PreviewUpdater.TargetObject.GetComponent<Block>();
			if (blockHit != null) {
				parent = blockHit.Root.transform;
			}


			Preview.SetActive(false);
			GameObject objectToBeConnected = GameObject.Instantiate(Prefab, Preview.transform.position, 
				Preview.transform.rotation, parent);
			
			MultiBlock multiBlock = objectToBeConnected.GetComponent<MultiBlock>();
            if (blockHit != null) {
				// When the block reports room, the object joins the block's rigid root. Otherwise
				// it gets a new jointed root and is reparented under it.
				if (blockHit.IsTherePlaceForNewBearing(objectToBeConnected)) {
					multiBlock.SetRoot(blockHit.Root);
				}
                else {
					Root root = MakeJointedRoot(blockHit, objectToBeConnected);
					objectToBeConnected.transform.parent = root.transform;
					multiBlock.SetRoot(root);
				}
            }
			else if (PreviewUpdater.TargetObject.tag.Equals("Terrain")) {
				multiBlock.SetRoot(PreviewUpdater.TargetObject.GetComponent<TerrainRootProxy>().Root.GetComponent<Root>());
				multiBlock.SetGrounded(true);
			}
			multiBlock.Root.Put(multiBlock);
		}
	}

	/// <summary>
	/// A new rigid body root at the pose of the hit block's root, joined to it across the bearing
	/// that the placed object faces.
	/// </summary>
	public static Root MakeJointedRoot(Block blockHit, GameObject objectToBeConnected) {
		GameObject newRootGameObject = new GameObject("object");
		Root root = newRootGameObject.AddComponent<Root>();
		newRootGameObject.AddComponent<Rigidbody>();
		// The new root starts at the hit root's pose, so the dot tests below measure the bearing's
		// direction against axes that are aligned with the block.
		newRootGameObject.transform.position = blockHit.Root.transform.position;
		newRootGameObject.transform.rotation = blockHit.Root.transform.rotation;

		ConfigurableJoint joint = newRootGameObject.AddComponent<ConfigurableJoint>();
		// With no Rigidbody on the hit root, a null connected body joins the new root to the
		// world.
		if (blockHit.Root.GetComponent<Rigidbody>() != null) {
			joint.connectedBody = blockHit.Root.GetComponent<Rigidbody>();
		}
		else {
			joint.connectedBody = null;
		}

		GameObject blockBearingObject = blockHit.GetBearing(objectToBeConnected.transform);
		
		// All rotation is locked, then the one axis the bearing faces along is freed. A dot
		// product above 0.7 means within about 45.6 degrees of that axis. For example, a bearing
		// facing the root's right gives a dot of 1, which frees angular X and stores the joint as
		// RightBearingJoint. If no axis passes the test, nothing is freed and no joint is stored
		// on the block.
		joint.angularXMotion = ConfigurableJointMotion.Locked;
		joint.angularYMotion = ConfigurableJointMotion.Locked;
		joint.angularZMotion = ConfigurableJointMotion.Locked;
		if (Vector3.Dot(blockBearingObject.transform.forward, newRootGameObject.transform.forward) > 0.7f) {
            joint.angularZMotion = ConfigurableJointMotion.Free;
			blockHit.ForwardBearingJoint = joint;
		} else if (Vector3.Dot(blockBearingObject.transform.forward, -newRootGameObject.transform.forward) > 0.7f) {
            joint.angularZMotion = ConfigurableJointMotion.Free;
			blockHit.BackBearingJoint = joint;
		} else if (Vector3.Dot(blockBearingObject.transform.forward, newRootGameObject.transform.right) > 0.7f) {
			joint.angularXMotion = ConfigurableJointMotion.Free;
			blockHit.RightBearingJoint = joint;
		} else if (Vector3.Dot(blockBearingObject.transform.forward, -newRootGameObject.transform.right) > 0.7f) {
			joint.angularXMotion = ConfigurableJointMotion.Free;
			blockHit.LeftBearingJoint = joint;
		} else if (Vector3.Dot(blockBearingObject.transform.forward, newRootGameObject.transform.up) > 0.7f) {
            joint.angularYMotion = ConfigurableJointMotion.Free;
			blockHit.UpBearingJoint = joint;
		} else if (Vector3.Dot(blockBearingObject.transform.forward, -newRootGameObject.transform.up) > 0.7f) {
            joint.angularYMotion = ConfigurableJointMotion.Free;
			blockHit.DownBearingJoint = joint;
		}

		joint.zMotion = joint.yMotion = joint.xMotion = ConfigurableJointMotion.Locked;
		// The drive defaults to neutral and is raised to match any engine or seat already
		// controlling the bearing, so the new joint is driven straight away.
		joint.angularXDrive = Consts.EngineNeutralDrive;
		joint.angularYZDrive = Consts.EngineNeutralDrive;
		Bearing bearing = blockBearingObject.GetComponentInChildren<Bearing>();
		if (bearing.IsControlledByEngine) {
            joint.angularXDrive =  Consts.EngineOnDrive;
			joint.angularYZDrive = Consts.EngineOnDrive;
		}
		else if (bearing.IsControlledBySeat) {
			joint.angularXDrive = Consts.ControlledBySeatDrive;
			joint.angularYZDrive = Consts.ControlledBySeatDrive;
		}
        // The anchor sits at the hit block's centre, expressed in the new root's local space.
        Vector3 localAnchor = newRootGameObject.transform.InverseTransformPoint(blockHit.transform.position);
		joint.anchor = localAnchor;
		return root;
	}
}
