/*
 * Represents a linkable point on a part, holding incoming and outgoing links with their line
 * renderers. While the static Active flag is set, every connection updates its lines each physics
 * step. It sets point 0 of each outgoing line and point 1 of each incoming line to its own
 * position, so each line runs from source to target and follows both ends. Hover enlarges the
 * connection by HoverScale relative to DefaultScale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Connection : MonoBehaviour {
    public int LimitConnections = 1;
    public float HoverScale = 1.2f;
    
    public ToolType Type;
    /// <summary>
    /// Shared by all instances; while it is false, no line is moved.
    /// </summary>
    public static bool Active;

    public List<ConnectionLinerendererCombination> OutgoingConnections = new List<ConnectionLinerendererCombination>();
    public List<ConnectionLinerendererCombination> IncomingConnections = new List<ConnectionLinerendererCombination>();

    /// <summary>
    /// BuildController disconnects through these entries, and for bearings it uses only index 0.
    /// </summary>
    public List<Connection> OtherConnections;

    public Action<Connection> OnConnected;
    public Action<Connection> OnDisconnected;
    public Vector3 DefaultScale;
    public GameObject MainObject;

    public bool IsBearingConnectedToEngine;
    public bool IsBearingConnectedToSeat;
    
    private Transform _tr;

    void Start() {
        _tr = transform;
    }

    public void Hover(bool state) {
        if (state) {
            // Example: DefaultScale (1,1,1) becomes (1.2,1.2,1.2). Turning hover off restores
            // DefaultScale itself, so DefaultScale must hold the resting size.
            transform.localScale = DefaultScale * HoverScale;
        }
        else {
            transform.localScale = DefaultScale;
        }
    }

    void FixedUpdate() {
        if (Active) {
            for (var i = 0; i < OutgoingConnections.Count; i++) {
                OutgoingConnections[i].LineRenderer.SetPosition(0, _tr.position);
            }

            for (var i = 0; i < IncomingConnections.Count; i++) {
                IncomingConnections[i].LineRenderer.SetPosition(1, _tr.position);
            }
        }
    }
}
