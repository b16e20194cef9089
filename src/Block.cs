/*
 * Models one cube of a buildable vehicle that can carry up to six bearings, one per face, each
 * paired with a ConfigurableJoint field. Faces are picked from local positions. SetBearing
 * reparents a bearing and files it by where it sits, and GetBearing and IsTherePlaceForNewBearing
 * classify another object's position the same way to find or test that face's slot. SetSpeed and
 * SetBearingRotation drive a face's joint along that face's axis, scaled by a per-face sign that
 * ToggleMultiplier flips. BlockedNormals holds local directions that IsNormalBlocked matches
 * against a world-space normal.
 */
using System.Collections.Generic;
using TouchControlsKit;
using UnityEngine;

public class Block : MonoBehaviour {
    /// <summary>
    /// BuildController calls Root.Delete with this block before destroying it.
    /// </summary>
    public Root Root;

    public Point PointInRoot;
    public GameObject ForwardBearing;
    public GameObject BackBearing;
    public GameObject UpBearing;
    public GameObject DownBearing;
    public GameObject LeftBearing;
    public GameObject RightBearing;

    public ConfigurableJoint ForwardBearingJoint;
    public ConfigurableJoint BackBearingJoint;
    public ConfigurableJoint UpBearingJoint;
    public ConfigurableJoint DownBearingJoint;
    public ConfigurableJoint LeftBearingJoint;
    public ConfigurableJoint RightBearingJoint;

    /// <summary>
    /// Per-face sign applied to joint speed and target angle. Each starts at 1 and ToggleMultiplier
    /// negates it, so it stays 1 or -1 unless set elsewhere.
    /// </summary>
    public int ForwardMultiplier = 1;
    public int BackMultiplier = 1;
    public int UpMultiplier = 1;
    public int DownMultiplier = 1;
    public int LeftMultiplier = 1;
    public int RightMultiplier = 1;
    public bool IsGrounded;
    /// <summary>
    /// BuildController spawns this at the block's position and rotation when the block is deleted;
    /// it may be null.
    /// </summary>
    public GameObject EffectPrefab;

    public MultiBlock MultiBlock;
    /// <summary>
    /// Directions in the block's local space; IsNormalBlocked converts each one to world space
    /// before comparing.
    /// </summary>
    public List<Vector3> BlockedNormals;
    public AudioClip PlaceSound;
    /// <summary>
    /// BuildController plays this through its AudioSource on delete when it is not null.
    /// </summary>
    public AudioClip DeleteSound;


    public void SetBearing(GameObject bearing) {
        var component = bearing.GetComponentInChildren<Bearing>();
        var tr = bearing.transform;

        // Reparenting first makes the localPosition checks below measure in this block's space.
        if (tr.parent != transform) {
            tr.parent = transform;
        }

        // The threshold is 0.125, a quarter of Consts.BlockSize. A bearing must sit more than this
        // far from the center along an axis to count for that face.
        var offset = 0.5f * 0.25f;
        
        // Axes are tested y, then x, then z, so a diagonal position such as (0.3, 0.3, 0) counts
        // as Up. A position inside the ±0.125 cube matches no face and leaves every slot
        // untouched.
        if (tr.localPosition.y > offset) {
            UpBearing = bearing;
            component.ParentBlock = this;
            component.Side = Side.Up;
        }
        else if (tr.localPosition.y < -offset) {
            DownBearing = bearing;
            component.ParentBlock = this;
            component.Side = Side.Bottom;
        }
        else if (tr.localPosition.x > offset) {
            RightBearing = bearing;
            component.ParentBlock = this;
            component.Side = Side.Right;
        }
        else if (tr.localPosition.x < -offset) {
            LeftBearing = bearing;
            component.ParentBlock = this;
            component.Side = Side.Left;
        }
        else if (tr.localPosition.z > offset) {
            ForwardBearing = bearing;
            component.ParentBlock = this;
            component.Side = Side.Forward;
        }
        else if (tr.localPosition.z < -offset) {
            BackBearing = bearing;
            component.ParentBlock = this;
            component.Side = Side.Back;
        }
    }

    /// <summary>
    /// Maps the other object's world position into this block's space and returns the slot on that
    /// side, using the same threshold and axis order as SetBearing. It returns null when the
    /// position is near the center or the slot is empty. Example: local (0, 0, -0.5) gives
    /// BackBearing.
    /// </summary>
    public GameObject GetBearing(Transform newBlock) {
        var localPosition = transform.InverseTransformPoint(newBlock.position);

        var offset = 0.5f * 0.25f;
        
        if (localPosition.y > offset) {
            return UpBearing;
        }

        if (localPosition.y < -offset) {
            return DownBearing;
        }

        if (localPosition.x > offset) {
            return RightBearing;
        }

        if (localPosition.x < -offset) {
            return LeftBearing;
        }

        if (localPosition.z > offset) {
            return ForwardBearing;
        }

        if (localPosition.z < -offset) {
            return BackBearing;
        }

        return null;
    }

    /// <summary>
    /// Returns true only when the candidate lies off a face whose slot is empty. A candidate within
    /// 0.125 of the center on all three axes gets false.
    /// </summary>
    public bool IsTherePlaceForNewBearing(GameObject candidate) {
        var localPosition = transform.InverseTransformPoint(candidate.transform.position);

        var offset = 0.5f * 0.25f;
        
        if (localPosition.y > offset) {
            return UpBearing == null;
        }

        if (localPosition.y < -offset) {
            return DownBearing == null;
        }

        if (localPosition.x > offset) {
            return RightBearing == null;
        }

        if (localPosition.x < -offset) {
            return LeftBearing == null;
        }

        if (localPosition.z > offset) {
            return ForwardBearing == null;
        }

        if (localPosition.z < -offset) {
            return BackBearing == null;
        }

        return false;
    }

    /// <summary>
    /// Converts each local blocked direction to world space and counts a match when its dot product
    /// with normal is within 0.1 of 1, meaning that for unit vectors both point roughly the same
    /// way. TransformVector also applies scale, so a scaled block shifts the dot product. Example:
    /// an unrotated, unit-scale block with blocked (0,1,0) and an upward normal gives a dot of 1,
    /// so the result is true.
    /// </summary>
    public bool IsNormalBlocked(Vector3 normal) {
        for (int i = 0; i < BlockedNormals.Count; i++) {
            if (Mathf.Abs(Vector3.Dot(normal, transform.TransformVector(BlockedNormals[i])) - 1) < 0.1f) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Side.Bottom maps to the Down fields. An unhandled side yields null, which SetSpeed and
    /// SetBearingRotation treat as nothing to drive.
    /// </summary>
    public ConfigurableJoint GetJointBySide(Side side) {
        switch (side) {
            case Side.Back:
                return BackBearingJoint;
            case Side.Forward:
                return ForwardBearingJoint;
            case Side.Up:
                return UpBearingJoint;
            case Side.Bottom:
                return DownBearingJoint;
            case Side.Left:
                return LeftBearingJoint;
            case Side.Right:
                return RightBearingJoint;
            default:
                return null;
        }
    }

    public void SetSpeed(Side side, float speed) {
        var joint = GetJointBySide(side);

        if (joint == null) {
            return;
        }
        // The velocity lies along the face's local axis. Example: Side.Left with speed 5 and
        // LeftMultiplier -1 gives (-1,0,0) * 5 * -1 = (5,0,0).
        joint.targetAngularVelocity = VectorBySide(side) * speed * GetSideMultiplier(side);
    }

    public void ToggleMultiplier(Side side) {
        switch (side) {
            case Side.Back:
                BackMultiplier *= -1;
                break;
            case Side.Forward:
                ForwardMultiplier *= -1;
                break;
            case Side.Up:
                UpMultiplier *= -1;
                break;
            case Side.Bottom:
                DownMultiplier *= -1;
                break;
            case Side.Left:
                LeftMultiplier *= -1;
                break;
            case Side.Right:
                RightMultiplier *= -1;
                break;
        }
    }

    /// <summary>
    /// Returns 0 for an unhandled side, which zeroes any speed or angle computed from it.
    /// </summary>
    private int GetSideMultiplier(Side side) {
        switch (side) {
            case Side.Back:
                return BackMultiplier;
            case Side.Forward:
                return ForwardMultiplier;
            case Side.Up:
                return UpMultiplier;
            case Side.Bottom:
                return DownMultiplier;
            case Side.Left:
                return LeftMultiplier;
            case Side.Right:
                return RightMultiplier;
            default:
                return 0;
        }
    }
    
    /// <summary>
    /// Gives one unit axis per face. Opposite faces get opposite vectors, so the same speed turns
    /// them in opposite directions.
    /// </summary>
    private Vector3 VectorBySide(Side side) {
        switch (side) {
            case Side.Back:
                return Vector3.back;
            case Side.Forward:
                return Vector3.forward;
            case Side.Up:
                return Vector3.up;
            case Side.Bottom:
                return Vector3.down;
            case Side.Left:
                return Vector3.left;
            case Side.Right:
                return Vector3.right;
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Collects the Bearing component under each filled slot in the fixed order back, forward,
    /// left, right, up, down. Empty slots are skipped, so the list holds zero to six entries.
    /// </summary>
    public List<Bearing> GetListOfBearings() {
        var result = new List<Bearing>();

        if (BackBearing != null) {
            result.Add(BackBearing.GetComponentInChildren<Bearing>());
        }

        if (ForwardBearing != null) {
            result.Add(ForwardBearing.GetComponentInChildren<Bearing>());
        }

        if (LeftBearing != null) {
            result.Add(LeftBearing.GetComponentInChildren<Bearing>());
        }

        if (RightBearing != null) {
            result.Add(RightBearing.GetComponentInChildren<Bearing>());
        }

        if (UpBearing != null) {
            result.Add(UpBearing.GetComponentInChildren<Bearing>());
        }

        if (DownBearing != null) {
            result.Add(DownBearing.GetComponentInChildren<Bearing>());
        }

        return result;
    }

    public void SetBearingRotation(Side side, float angle) {
        var joint = GetJointBySide(side);

        if (joint == null) {
            return;
        }

        // Example: angle 30 on Side.Right with RightMultiplier 1 gives a 30-degree rotation about
        // +x; a multiplier of -1 makes it -30.
        joint.targetRotation = Quaternion.AngleAxis(angle * GetSideMultiplier(side), VectorBySide(side));
    }
}
