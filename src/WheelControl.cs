/*
 * Places wheels for the build tool. Each fixed step, WheelPreviewUpdater moves the preview and
 * sets TargetObject. OnUse spawns the prefab at the preview's pose. If the target block has room,
 * the wheel is parented to that block. Otherwise it gets its own Rigidbody root, fixed to the
 * block's structure by a ConfigurableJoint. That joint turns freely about one axis only, the axis
 * closest to the bearing's forward, and is stored in the matching slot on the block.
 */
using UnityEngine;

public class WheelControl : IControl
{
	public GameObject Preview;
	public GameObject Prefab;
	public WheelPreviewUpdater PreviewUpdater;
	/// <summary>
	/// Mass of the extra Rigidbody created when the wheel gets its own root.
	/// </summary>
	public float Mass = Consts.WheelMass;

	public void OnEnter()
	{

	}

	public void onExit()
	{
		Preview.SetActive(false);
	}

	public void OnFixedUpdate()
	{
		PreviewUpdater.FixedUpdate();
	}

	public void OnUse()
	{
		// An inactive preview means the ray found no block on the last step.
		if (Preview.activeSelf)
		{
			Preview preview = Preview.GetComponentInChildren<Preview>();

			if (preview == null)
			{
				return;
			}

			// A preview that overlaps something else blocks placement.
			if (preview.IsCollided)
			{
				return;
			}

			// Targets that are not blocks become the parent themselves; a block's whole structure
			// root becomes the parent instead.
			Transform parent = PreviewUpdater.TargetObject;
			Block block = PreviewUpdater.TargetObject.GetComponent<Block>();
			if(block != null)
			{
				parent = block.Root.transform;
			}

			// The preview is hidden first, so Instantiate copies its pose and leaves no duplicate
			// visible.
			Preview.SetActive(false);
			GameObject wheel = Object.Instantiate(Prefab, Preview.transform.position, Preview.transform.rotation, parent);

			if (block != null)
			{
				if (block.IsTherePlaceForNewBearing(wheel))
				{
					wheel.transform.parent = block.transform;
				}
				else
				{
					// No room on the block, so the wheel gets a separate body that can spin
					// against the structure.
					GameObject newRootGameObject = new GameObject("object");
					Root bearingRoot = newRootGameObject.AddComponent<Root>();

					//Setting rigidbody
					Rigidbody r = newRootGameObject.AddComponent<Rigidbody>();
					r.mass = Mass;

					// Copying the structure root's pose puts the joint's local axes on the root's
					// axes, which the dot tests below compare with.
					newRootGameObject.transform.position = block.Root.transform.position;
					newRootGameObject.transform.rotation = block.Root.transform.rotation;

					wheel.transform.parent = bearingRoot.transform;

					//Joint setup
					ConfigurableJoint j = newRootGameObject.AddComponent<ConfigurableJoint>();

					// With no Rigidbody on the structure root, a null connectedBody ties the joint
					// to the world.
					if (block.Root.GetComponent<Rigidbody>() != null)
					{
						j.connectedBody = block.Root.GetComponent<Rigidbody>();
					}
					else
					{
						j.connectedBody = null;
					}

					GameObject blockBearingObject = block.GetBearing(wheel.transform);

					j.angularXMotion = ConfigurableJointMotion.Locked;
					j.angularYMotion = ConfigurableJointMotion.Locked;
					j.angularZMotion = ConfigurableJointMotion.Locked;

					// A dot above 0.7 means the bearing faces within about 45 degrees of that
					// axis. A bearing along the new root's forward gives dot 1: it frees Z
					// rotation and is stored as ForwardBearingJoint. If no axis passes, all
					// rotation stays locked and no slot is set.
					if (Vector3.Dot(blockBearingObject.transform.forward, newRootGameObject.transform.forward) > 0.7f)
					{
						j.angularZMotion = ConfigurableJointMotion.Free;
						block.ForwardBearingJoint = j;
					}
					else if (Vector3.Dot(blockBearingObject.transform.forward, -newRootGameObject.transform.forward) > 0.7f)
					{
						j.angularZMotion = ConfigurableJointMotion.Free;
						block.BackBearingJoint = j;
					}
					else if (Vector3.Dot(blockBearingObject.transform.forward, newRootGameObject.transform.right) > 0.7f)
					{
						j.angularXMotion = ConfigurableJointMotion.Free;
						block.RightBearingJoint = j;
					}
					else if (Vector3.Dot(blockBearingObject.transform.forward, -newRootGameObject.transform.right) > 0.7f)
					{
						j.angularXMotion = ConfigurableJointMotion.Free;
						block.LeftBearingJoint = j;
					}
					else if (Vector3.Dot(blockBearingObject.transform.forward, newRootGameObject.transform.up) > 0.7f)
					{
						j.angularYMotion = ConfigurableJointMotion.Free;
						block.UpBearingJoint = j;
					}
					else if (Vector3.Dot(blockBearingObject.transform.forward, -newRootGameObject.transform.up) > 0.7f)
					{
						j.angularYMotion = ConfigurableJointMotion.Free;
						block.DownBearingJoint = j;
					}

					// Position stays fixed to the structure; only the freed angular axis can move.
					j.zMotion = j.xMotion = j.yMotion = ConfigurableJointMotion.Locked;

					// The neutral drive is the default. An engine-controlled bearing overrides it
					// first; a seat-controlled one applies only when no engine controls it.
					j.angularXDrive = Consts.EngineNeutralDrive;
					j.angularYZDrive = Consts.EngineNeutralDrive;

					Bearing bearingScript = blockBearingObject.GetComponentInChildren<Bearing>();

					if (bearingScript.IsControlledByEngine)
					{
						j.angularXDrive = Consts.EngineOnDrive;
						j.angularYZDrive = Consts.EngineOnDrive;
					}
					else if (bearingScript.IsControlledBySeat)
					{
						j.angularXDrive = Consts.ControlledBySeatDrive;
						j.angularYZDrive = Consts.ControlledBySeatDrive;
					}

					// Anchor at the block's centre in the new body's local space, so the wheel
					// turns about the block it is mounted on.
					Vector3 anchor = newRootGameObject.transform.InverseTransformPoint(block.transform.position);
					j.anchor = anchor;
				}
			}
		}
	}
}
