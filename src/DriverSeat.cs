using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns its wired bearings to WheelRotation, which the car controller steers.
/// </summary>
public class DriverSeat : MonoBehaviour {
    public Connection Connection;
    public List<Bearing> Bearings;
    public float WheelRotation;

    void FixedUpdate() {
        for (int i = 0; i < Bearings.Count; i++) {
            Bearings[i].ParentBlock.SetBearingRotation(Bearings[i].Side, WheelRotation);
        }
    }
}
