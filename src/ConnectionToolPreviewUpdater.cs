/*
 * Tracks which Connection the view ray points at each tick and keeps exactly that one highlighted
 * through Hover. While a link is being drawn, it stretches a line from the first chosen point to
 * the hovered connection, or to one unit in front of the view. Select works as a two-click cycle:
 * the first click on a hovered connection stores PointA and shows the line. The second click
 * connects or disconnects the pair through ItemsConnector when that ordered type pair is allowed,
 * and ends the drawing in every case. ToggleRotation reverses a hovered bearing that an engine or
 * seat drives.
 */
using System.Linq;
using UnityEngine;

public class ConnectionToolPreviewUpdater {
    public LineRenderer LineRenderer;
    public Transform PointA;
    public bool Showing = false;
    public Transform PointOfViewTransform;

    public LayerMask PreviewLayerMask;
    public Connection ConnectionHover;

    public GameObject LinePrefab;
    public ItemsConnector ItemsConnector;

    public GameObject ToggleRotationButton;
    public void FixedUpdate() {

        // The line end follows the hovered connection, so it snaps to a valid target. Otherwise it
        // floats one unit ahead of the view.
        if (Showing) {
            LineRenderer.SetPosition(0, PointA.position);
            if (ConnectionHover != null) {
                LineRenderer.SetPosition(1, ConnectionHover.transform.position);
            }
            else {
                LineRenderer.SetPosition(1, PointOfViewTransform.position + PointOfViewTransform.forward * 1f);
            }
        }
        Vector3 forward = PointOfViewTransform.forward;

        // The button is hidden every tick and re-shown below only while the hover is a bearing
        // driven by an engine or seat, so it disappears as soon as the ray moves off.
        ToggleRotationButton.SetActive(false);
        RaycastHit hit;
        if (Physics.Raycast(PointOfViewTransform.position, forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection) {
                // The same target as last tick needs no change, which avoids calling Hover(true)
                // again every tick.
                if (ConnectionHover == connection) {
                }
                else if (ConnectionHover == null) {
                    ConnectionHover = connection;
                    ConnectionHover.Hover(true);
                }
                else if (ConnectionHover != null && ConnectionHover != connection) {
                    ConnectionHover.Hover(false);
                    ConnectionHover = connection;
                    ConnectionHover.Hover(true);
                }

                if (connection.IsBearingConnectedToEngine || connection.IsBearingConnectedToSeat) {
                    ToggleRotationButton.SetActive(true);
                }
            }
            else if (ConnectionHover != null) {
                ConnectionHover.Hover(false);
                ConnectionHover = null;
            }
        }
        else if (ConnectionHover != null) {
            ConnectionHover.Hover(false);
            ConnectionHover = null;
        }
    }

    /// <summary>
    /// Select does nothing on a first click with no hover, so drawing only starts from a
    /// connection.
    /// </summary>
    public void Select() {
        if (!Showing) {
            if (ConnectionHover != null) {
                PointA = ConnectionHover.transform;
                Showing = true;
                LineRenderer.gameObject.SetActive(true);
            }
        }
        else {
            if (ConnectionHover != null) {
                // Clicking the starting connection again cancels the drawing.
                if (PointA != ConnectionHover.transform) {
                    Connection conA = PointA.GetComponent<Connection>();
                    // CanConnect checks the types in order, start point first. The start point
                    // must therefore be the first type of a registered pair, for example the
                    // engine before the bearing.
                    if (ItemsConnector.CanConnect(conA, ConnectionHover)) {
                        // A pair that is already linked is unlinked, so repeating the same two
                        // clicks toggles the connection.
                        bool isConnected = conA.OtherConnections.Contains(ConnectionHover);
                        if (!isConnected) {
                            ItemsConnector.Connect(conA, ConnectionHover);
                        }
                        else {
                            ItemsConnector.Disconnect(conA, ConnectionHover);
                        }
                    }

                    Showing = false;
                    LineRenderer.gameObject.SetActive(false);
                }
                else {
                    Showing = false;
                    LineRenderer.gameObject.SetActive(false);
                }
            }
            else {
                Showing = false;
                LineRenderer.gameObject.SetActive(false);
            }
        }
    }

    public void ToggleRotation() {
        if (ConnectionHover != null) {
            if (ConnectionHover.Type == ToolType.Bearing) {
                Bearing bearing = ConnectionHover.MainObject.GetComponent<Bearing>();
                if (ConnectionHover.IsBearingConnectedToEngine || ConnectionHover.IsBearingConnectedToSeat) {
                    // Mirroring the icon on x shows the reversed direction. ToggleMultiplier
                    // changes the block's drive on that bearing's side.
                    Vector3 scale = bearing.RotationIcon.transform.localScale;
                    scale.x *= -1;
                    bearing.RotationIcon.transform.localScale = scale;
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
}
