using UnityEngine;

/// <summary>
/// A bearing on a block's face; neutral until an engine or a seat is wired to it.
/// </summary>
public class Bearing : MonoBehaviour {
    public Block ParentBlock;
    public Side Side;
    public bool IsNeutral = true;
    public bool IsControlledByEngine;
    public bool IsControlledBySeat;
    public GameObject RotationIcon;
    public GameObject RootObject;
}
