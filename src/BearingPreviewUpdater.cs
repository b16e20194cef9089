using UnityEngine;

public class BearingPreviewUpdater {
    public Transform TargetObject;
    public Transform PointOfViewTransform;
    public GameObject Preview;
    public LayerMask PreviewLayerMask;

    /// <summary>
    /// Shows the bearing preview on a block face within 8 units, and hides it when the ray hits
    /// nothing.
    /// </summary>
    public void FixedUpdate () {
        Vector3 forward = PointOfViewTransform.forward;
        RaycastHit hit;
        if (Physics.Raycast(PointOfViewTransform.position, forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            Block blockHit = hit.collider.transform.GetComponent<Block>();
            if (blockHit != null) {
                Vector3 snapPosition = hit.collider.transform.position;
                // Half a block size moves it 0.25 off the block centre, onto the face.
                Vector3 finalPosition = snapPosition + hit.normal * Consts.BlockSize * 0.5f;
                Quaternion finalRotation = Quaternion.LookRotation(hit.normal, blockHit.Root.transform.up);

                Preview.transform.position = finalPosition;
                Preview.transform.rotation = finalRotation;

                if (blockHit.IsTherePlaceForNewBearing(Preview)) {

                    Preview.SetActive(true);
                    // TargetObject only changes when the preview is shown, so it can refer to an
                    // earlier target.
                    TargetObject = hit.collider.transform;
                }
                else {
                    Preview.SetActive(false);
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
