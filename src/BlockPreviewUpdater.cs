/*
 * Each physics tick casts a ray from the point of view and places a placement preview when the ray
 * hits a block, found directly or through a BlockProxy, a terrain-tagged collider, or a multiblock
 * or its proxy. The preview is snapped to a half-unit grid in the local frame of the hit object's
 * root, then shown. It is hidden on a miss or any other hit. TargetObject keeps the last transform
 * that got a shown preview and is not cleared when the preview hides.
 */
using UnityEngine;

public class BlockPreviewUpdater {
	public Transform TargetObject;
    public Transform PointOfViewTransform;
    public GameObject Preview;
    public LayerMask PreviewLayerMask;

    public void FixedUpdate () {
        Vector3 forward = PointOfViewTransform.forward;
        RaycastHit hit;
        if (Physics.Raycast(PointOfViewTransform.position, forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            Block blockHit = hit.collider.transform.GetComponent<Block>();
			if (blockHit == null) {
				BlockProxy proxy = hit.collider.transform.GetComponent<BlockProxy>();
                if (proxy != null) {
					blockHit = proxy.Block;
				}
            }
            if (blockHit != null) {
                // Pushing the hit point 0.05 along the surface normal moves it just outside the
                // face that was hit. Flooring then picks the empty cell beside that face, not the
                // cell that was hit.
                Vector3 pointToPut = hit.point + hit.normal * 0.05f;
                Vector3 localPosition = blockHit.Root.transform.InverseTransformPoint(pointToPut);

                // floor(v*2)/2 + 0.25 gives the centre of the half-unit cell holding v. For
                // example, x = 0.62 gives 1.24, floored to 1, then 0.5 + 0.25 = 0.75. x = -0.1
                // gives -0.2, floored to -1, then -0.5 + 0.25 = -0.25.
                Vector3 lp = new Vector3(Mathf.Floor(localPosition.x * 2f) / 2f + 0.25f, 
                    Mathf.Floor(localPosition.y * 2f) / 2f + 0.25f, 
                    Mathf.Floor(localPosition.z * 2f) / 2f + 0.25f);

                pointToPut = blockHit.Root.transform.TransformPoint(lp);
                Preview.transform.position = pointToPut;
                Preview.transform.rotation = blockHit.Root.transform.rotation;
                Preview.SetActive(true);
				TargetObject = hit.collider.transform;

            }
            else if (hit.collider.tag.Equals("Terrain")) {
                // A collider tagged Terrain must carry a TerrainRootProxy, or GetComponent returns
                // null and this line throws.
                Transform parent = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 pointToPut = hit.point + hit.normal * 0.05f;
                Vector3 localPosition = parent.InverseTransformPoint(pointToPut);

                Vector3 lp = new Vector3(Mathf.Floor(localPosition.x * 2f) / 2f + 0.25f,
                    Mathf.Floor(localPosition.y * 2f) / 2f + 0.25f,
                    Mathf.Floor(localPosition.z * 2f) / 2f + 0.25f);


                pointToPut = parent.TransformPoint(lp);
                Preview.transform.position = pointToPut;
                Preview.transform.rotation = parent.rotation;
                Preview.SetActive(true);
                TargetObject = hit.collider.transform;
            }
            else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null) {
				Debug.Log("multiblock");
				MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null) {
					// Colliders with only a MultiBlockProxy are resolved to the MultiBlock it
					// refers to.
					multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
					Debug.Log("multiblockproxy");
                }
				Vector3 pointToPut = hit.point + hit.normal * 0.05f;
				Vector3 localPosition = multiBlock.transform.InverseTransformPoint(pointToPut);

				// Adding 0.25 before flooring rounds to the nearest multiple of 0.5, not to a cell
				// centre. For example, x = 0.3 gives 0.55 * 2 = 1.1, floored to 1, so the result
				// is 0.5.
				Vector3 lp = new Vector3(Mathf.Floor((localPosition.x + 0.25f) * 2f) / 2f,
					Mathf.Floor((localPosition.y + 0.25f) * 2f) / 2f,
					Mathf.Floor((localPosition.z + 0.25f) * 2f) / 2f);
				pointToPut = multiBlock.transform.TransformPoint(lp);

				Preview.transform.position = pointToPut;
				Preview.transform.rotation = multiBlock.transform.rotation;

				Preview.SetActive(true);
				// The preview is shown first and then hidden again if the root cannot resolve a
				// block from the hit point and normal. When it does, TargetObject is that block's
				// transform rather than the collider.
				blockHit = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (blockHit == null)
                {
					Preview.SetActive(false);
                }
                else
                {
					TargetObject = blockHit.transform;
				}

			}
            else {
                Preview.SetActive(false);
            }
        }
        else {
            Preview.SetActive(false);
        }
    }
}
