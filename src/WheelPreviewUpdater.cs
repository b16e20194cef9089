/*
 * Places the wheel preview each fixed step. A ray from the point of view is tested against
 * PreviewLayerMask. A block hit puts the preview on the struck face, facing out, and records the
 * block as TargetObject for WheelControl. Any other hit hides the preview and clears the target.
 */
using UnityEngine;

public class WheelPreviewUpdater
{
	public Transform TargetObject;
	public Transform PointOfViewTransform;
	public GameObject Preview;
	public LayerMask PreviewLayerMask;
	public float Width = 1;

	public void FixedUpdate()
	{
		Vector3 rayDirection = PointOfViewTransform.forward;
		RaycastHit hit;
		// On a miss the preview is hidden and TargetObject cleared, as on a hit that is not a block.
		if (Physics.Raycast(PointOfViewTransform.position, rayDirection, out hit, Consts.RayLength, PreviewLayerMask))
		{
			Block block = hit.collider.transform.GetComponent<Block>();
			if (block != null)
			{
				Vector3 position = hit.collider.transform.position;
				// Moves half of Width along the face normal from the block's centre, e.g. Width 1
				// gives 0.5 units.
				Vector3 previewPosition = position + hit.normal * 0.5f * Width;
				// Forward follows the face normal and up follows the structure root, so the wheel
				// stays level with its structure.
				Quaternion previewRotation = Quaternion.LookRotation(hit.normal, block.Root.transform.up);

				Preview.transform.position = previewPosition;
				Preview.transform.rotation = previewRotation;
				Preview.SetActive(true);

				TargetObject = hit.collider.transform;
			}
			else
			{
				Preview.SetActive(false);
				TargetObject = null;
			}
		}
		else
		{
			Preview.SetActive(false);
			TargetObject = null;
		}
	}
}
