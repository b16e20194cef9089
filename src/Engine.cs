using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives its wired bearings at CurrentSpeed; not wired to a seat, it runs at MaxSpeed.
/// </summary>
public class Engine : MonoBehaviour {
    public float MaxSpeed;
    public float CurrentSpeed;
    public List<Bearing> Bearings;
    public bool IsInputConnected;

    void FixedUpdate() {
        if (!IsInputConnected) {
            CurrentSpeed = MaxSpeed;
        }
        for (int i = 0; i < Bearings.Count; i++) {
            Bearings[i].ParentBlock.SetSpeed(Bearings[i].Side, CurrentSpeed);
        }
    }
}
