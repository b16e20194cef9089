using UnityEngine;

/// <summary>
/// Places a preview on the block, multi-block or terrain under the view ray and records the target
/// in TargetObject for the placing tool.
/// </summary>
public class MultiBlockPreviewUpdater
{
	public Transform TargetObject;
	public Transform PointOfViewTransform;
	public GameObject Preview;
	public LayerMask PreviewLayerMask;

	public void FixedUpdate()
	{
		RaycastHit hit;
		// Reach is 8 units; anything outside the layer mask or range hides the preview and clears
		// TargetObject.
		if (Physics.Raycast(PointOfViewTransform.position, PointOfViewTransform.forward, out hit, Consts.RayLength, PreviewLayerMask))
		{
			if (hit.collider.transform.GetComponent<Block>() != null)
			{
				Block block = hit.collider.transform.GetComponent<Block>();
				Vector3 blockPosition = hit.collider.transform.position;
				
				// One block size along the normal puts the preview in the next cell, e.g. block at
				// (0,0,0) hit on top gives (0,0.5,0).
				Vector3 previewPosition = blockPosition + hit.normal * Consts.BlockSize;

				Quaternion previewRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

				Preview.transform.rotation = previewRotation;
				Vector3 projection = Vector3.ProjectOnPlane(PointOfViewTransform.forward, hit.normal);
				// Facing the view direction flattened onto the hit face, so the preview turns with
				// the player but stays on the face.
				Preview.transform.rotation = Quaternion.LookRotation(projection, hit.normal);

				Vector3 previewDirection = Preview.transform.forward;
				Vector3 blockUp = hit.transform.up;
				Vector3 blockRight = hit.transform.right;
				Vector3 blockForward = hit.transform.forward;
				Vector3 up = hit.normal;
				// Fallback axes built by swizzling the normal, used only when the normal matches
				// none of the block's own axes.
				Vector3 right = new Vector3(up.x, -up.z, up.y);
				Vector3 forward = new Vector3(-up.y, up.x, up.z);
				// Exact Vector3 equality, which allows a tiny tolerance, so this matches only when
				// the face normal lines up with a block axis.
				if (up == blockUp || up == -blockUp)
				{
					up = blockUp;
					right = blockRight;
					forward = blockForward;
				}
				else if (up == blockRight || up == -blockRight)
				{
					up = -blockRight;
					right = blockUp;
					forward = blockForward;
				}
				else if (up == blockForward || up == -blockForward)
				{
					up = -blockForward;
					right = blockRight;
					forward = blockUp;
				}

				//Supposing my new base is the current up, right and forward, I need its inverse matrix so I can get the coordinates of the direction v relative to the new base.
				//Since the matrix contains all the new base vectors as columns, the inverse matrix will go from world space to the new base.
				//The previewDirection vector is in world space, so we can get the projection vector relative to the new base.

				//Inverse New Base
				previewDirection = InverseNewBaseDirection(previewDirection, right, up, forward);

				//Projection using axis
				float absX = Mathf.Abs(previewDirection.x);
				float absY = Mathf.Abs(previewDirection.y);
				float absZ = Mathf.Abs(previewDirection.z);

				// Snaps the direction to its strongest axis in the block's frame, giving one of
				// six axis-aligned facings; ties go to x, then y.
				if (absX >= absY && absX >= absZ)
				{
					// Dividing by the absolute value keeps only the sign, e.g. (-0.8, 0.3, 0.1)
					// becomes (-1, 0, 0).
					previewDirection.x /= absX;
					previewDirection.y = previewDirection.z = 0;
				}
				else if (absY >= absX && absY >= absZ)
				{
					previewDirection.y /= absY;
					previewDirection.x = previewDirection.z = 0;
				}
				else if (absZ >= absX && absZ >= absY)
				{
					previewDirection.z /= absZ;
					previewDirection.y = previewDirection.x = 0;
				}

				//Get original base
				previewDirection = NewBaseDirection(previewDirection, right, up, forward);

				Preview.transform.rotation = Quaternion.LookRotation(previewDirection, hit.normal);

				Preview.transform.position = previewPosition;
				Preview.SetActive(true);

				TargetObject = hit.collider.transform;
			}
			else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}

				// Nudging 0.05 along the normal moves the point off the surface into the
				// neighbouring half-unit cell before snapping.
				Vector3 hitPosition = hit.point + hit.normal * 0.05f;
				Vector3 localHitPosition = multiBlock.transform.InverseTransformPoint(hitPosition);
				// Rounds each local coordinate to the nearest half unit, e.g. 0.3 gives
				// floor(1.1)/2 = 0.5 and 0.2 gives floor(0.9)/2 = 0.
				Vector3 newLocalHitPosition = new Vector3(Mathf.Floor((localHitPosition.x + 0.25f) * 2) / 2.0f, Mathf.Floor((localHitPosition.y + 0.25f) * 2) / 2.0f, Mathf.Floor((localHitPosition.z + 0.25f) * 2) / 2.0f);
				hitPosition = multiBlock.transform.TransformPoint(newLocalHitPosition);

				Quaternion previewRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

				Preview.transform.rotation = previewRotation;
				Vector3 projection = Vector3.ProjectOnPlane(PointOfViewTransform.forward, hit.normal);
				Preview.transform.rotation = Quaternion.LookRotation(projection, hit.normal);

				Vector3 previewDirection = Preview.transform.forward;
				Vector3 blockUp = hit.transform.up;
				Vector3 blockRight = hit.transform.right;
				Vector3 blockForward = hit.transform.forward;
				Vector3 up = hit.normal;
				Vector3 right = new Vector3(up.x, -up.z, up.y);
				Vector3 forward = new Vector3(-up.y, up.x, up.z);
				if (up == blockUp || up == -blockUp)
				{
					up = blockUp;
					right = blockRight;
					forward = blockForward;
				}
				else if (up == blockRight || up == -blockRight)
				{
					up = -blockRight;
					right = blockUp;
					forward = blockForward;
				}
				else if (up == blockForward || up == -blockForward)
				{
					up = -blockForward;
					right = blockRight;
					forward = blockUp;
				}

				//Supposing my new base is the current up, right and forward, I need its inverse matrix so I can get the coordinates of the direction v relative to the new base.
				//Since the matrix contains all the new base vectors as columns, the inverse matrix will go from world space to the new base.
				//The previewDirection vector is in world space, so we can get the projection vector relative to the new base.

				//Inverse New Base
				previewDirection = InverseNewBaseDirection(previewDirection, right, up, forward);

				//Projection using axis
				float absX = Mathf.Abs(previewDirection.x);
				float absY = Mathf.Abs(previewDirection.y);
				float absZ = Mathf.Abs(previewDirection.z);

				if (absX >= absY && absX >= absZ)
				{
					previewDirection.x /= absX;
					previewDirection.y = previewDirection.z = 0;
				}
				else if (absY >= absX && absY >= absZ)
				{
					previewDirection.y /= absY;
					previewDirection.x = previewDirection.z = 0;
				}
				else if (absZ >= absX && absZ >= absY)
				{
					previewDirection.z /= absZ;
					previewDirection.y = previewDirection.x = 0;
				}

				//Get original base
				previewDirection = NewBaseDirection(previewDirection, right, up, forward);

				Preview.transform.rotation = Quaternion.LookRotation(previewDirection, hit.normal);

				Preview.transform.position = hitPosition;
				Preview.SetActive(true);

				// Only a block of the multi-block matching the hit point and normal can be a
				// target; with none, the preview is hidden again.
				Block blockWithNormal = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
				if (blockWithNormal == null)
				{
					Preview.SetActive(false);
				}
				else
				{
					TargetObject = blockWithNormal.transform;
				}
			}
			else if (hit.collider.tag.Equals("Terrain"))
			{
				Transform root = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;

				Vector3 hitPosition = hit.point + Vector3.up * 0.05f;
				Vector3 localHitPosition = root.InverseTransformPoint(hitPosition);
				// Terrain snaps to half-unit cells offset by a quarter, e.g. 0.7 gives
				// floor(1.4)/2 + 0.25 = 0.75, so previews sit in cell centres.
				Vector3 newLocalHitPosition = new Vector3(Mathf.Floor(localHitPosition.x * 2) / 2.0f + 0.25f, Mathf.Floor(localHitPosition.y * 2) / 2.0f + 0.25f, Mathf.Floor(localHitPosition.z * 2) / 2.0f + 0.25f);
				hitPosition = root.TransformPoint(newLocalHitPosition);

				// The terrain preview always stands upright in world space, whatever the surface
				// slope.
				Vector3 projection = Vector3.ProjectOnPlane(PointOfViewTransform.forward, Vector3.up);
				Preview.transform.rotation = Quaternion.LookRotation(projection, Vector3.up);

				Vector3 previewDirection = Preview.transform.forward;
				Vector3 blockUp = root.up;
				Vector3 blockRight = root.right;
				Vector3 blockForward = root.forward;
				Vector3 up = Vector3.up;
				Vector3 right = new Vector3(up.x, -up.z, up.y);
				Vector3 forward = new Vector3(-up.y, up.x, up.z);
				if (up == blockUp || up == -blockUp)
				{
					up = blockUp;
					right = blockRight;
					forward = blockForward;
				}
				else if (up == blockRight || up == -blockRight)
				{
					up = -blockRight;
					right = blockUp;
					forward = blockForward;
				}
				else if (up == blockForward || up == -blockForward)
				{
					up = -blockForward;
					right = blockRight;
					forward = blockUp;
				}

				//Supposing my new base is the current up, right and forward, I need its inverse matrix so I can get the coordinates of the direction v relative to the new base.
				//Since the matrix contains all the new base vectors as columns, the inverse matrix will go from world space to the new base.
				//The previewDirection vector is in world space, so we can get the projection vector relative to the new base.

				//Inverse New Base
				previewDirection = InverseNewBaseDirection(previewDirection, right, up, forward);

				//Projection using axis
				float absX = Mathf.Abs(previewDirection.x);
				float absY = Mathf.Abs(previewDirection.y);
				float absZ = Mathf.Abs(previewDirection.z);

				if (absX >= absY && absX >= absZ)
				{
					previewDirection.x /= absX;
					previewDirection.y = previewDirection.z = 0;
				}
				else if (absY >= absX && absY >= absZ)
				{
					previewDirection.y /= absY;
					previewDirection.x = previewDirection.z = 0;
				}
				else if (absZ >= absX && absZ >= absY)
				{
					previewDirection.z /= absZ;
					previewDirection.y = previewDirection.x = 0;
				}

				//Get original base
				previewDirection = NewBaseDirection(previewDirection, right, up, forward);

				Preview.transform.rotation = Quaternion.LookRotation(previewDirection, Vector3.up);

				Preview.transform.position = hitPosition;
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

	Vector3 InverseNewBaseDirection(Vector3 v, Vector3 right, Vector3 up, Vector3 forward)
	{
		// The right, up and forward axes go in as columns, so the inverse maps world directions
		// into that frame and NewBaseDirection maps them back.
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix.SetColumn(0, right);
		matrix.SetColumn(1, up);
		matrix.SetColumn(2, forward);
		return matrix.inverse * v;
	}

	Vector3 NewBaseDirection(Vector3 v, Vector3 right, Vector3 up, Vector3 forward)
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix.SetColumn(0, right);
		matrix.SetColumn(1, up);
		matrix.SetColumn(2, forward);
		return matrix * v;
	}
}
