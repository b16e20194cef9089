/*
 * Maps ordered pairs of connection types to handlers that link or unlink two parts: engine to
 * bearing, and driver seat to engine, bearing or jet engine. Connect looks up a handler by the
 * exact (first type, second type) pair, so callers check CanConnect first. Disconnect also tries
 * the swapped pair. Connect handlers set the driven part's state and then call MakeLine, which
 * spawns a line and records the link on both connections. Disconnect handlers undo that state and
 * call DestroyLine, which removes those records and the line. Each handler also logs an analytics
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ItemsConnector {
    public GameObject LinePrefab;

    /// <summary>
    /// Every lookup builds a fresh key, so keys only match if ConnectionTypeCombination compares by
    /// its two type fields.
    /// </summary>
    public Dictionary<ConnectionTypeCombination, Action<Connection, Connection>> ConnectHandlers = 
        new Dictionary<ConnectionTypeCombination, Action<Connection, Connection>>();
    public Dictionary<ConnectionTypeCombination, Action<Connection, Connection>> DisconnectHandlers = 
        new Dictionary<ConnectionTypeCombination, Action<Connection, Connection>>();

    /// <summary>
    /// Only these four ordered pairs are registered. Adding a pair twice would make Dictionary.Add
    /// throw.
    /// </summary>
    public ItemsConnector() {
        ConnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.Engine, 
            conBType = ToolType.Bearing
        }, ConnectEngineAndBearing);
        DisconnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.Engine, 
            conBType = ToolType.Bearing
        }, DisconnectEngineAndBearing);

        ConnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.DriverSeat, 
            conBType = ToolType.Engine
        }, ConnectDriverSeatAndEngine);
        DisconnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.DriverSeat, 
            conBType = ToolType.Engine
        }, DisconnectDriverSeatAndEngine);

        ConnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.DriverSeat, 
            conBType = ToolType.Bearing
        }, ConnectDriverSeatAndBearing);
        DisconnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.DriverSeat,
            conBType = ToolType.Bearing
        }, DisconnectDriverSeatAndBearing);

        ConnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.DriverSeat,
            conBType = ToolType.JetEngine
        }, ConnectDriverSeatAndJetEngine);
        DisconnectHandlers.Add(new ConnectionTypeCombination {
            conAType = ToolType.DriverSeat,
            conBType = ToolType.JetEngine
        }, DisconnectDriverSeatAndJetEngine);
    }

    /// <summary>
    /// The check is order sensitive: Engine then Bearing is true, while Bearing then Engine is
    /// false, since no such key is registered.
    /// </summary>
    public bool CanConnect(Connection conA, Connection conB) {
        return ConnectHandlers.ContainsKey(new ConnectionTypeCombination {
            conAType = conA.Type,
                conBType = conB.Type
        });
    }

    public void Connect(Connection conA, Connection conB) {
        // The indexer throws KeyNotFoundException for an unregistered pair, so Connect must only
        // follow a true CanConnect.
        ConnectHandlers[new ConnectionTypeCombination {
            conAType = conA.Type,
                conBType = conB.Type
        }] (conA, conB);
    }

    /// <summary>
    /// Either order finds the pair's handler, as a part being deleted starts from its own end.
    /// </summary>
    public void Disconnect(Connection conA, Connection conB) {
        ConnectionTypeCombination key = new ConnectionTypeCombination {
            conAType = conA.Type,
                conBType = conB.Type
        };
        // If neither order is registered, the next line throws.
        if (!DisconnectHandlers.ContainsKey(key)) {
            key = new ConnectionTypeCombination { conAType = conB.Type, conBType = conA.Type };
        }
        // Arguments are passed in their original order, because each handler assigns roles by Type
        // rather than by position.
        DisconnectHandlers[key] (conA, conB);
    }

    /// <summary>
    /// The line endpoints are fixed from the positions at creation time. Reading Renderer.material
    /// gives this line its own material instance, so setting the colour affects only this line.
    /// conA is recorded as the source (outgoing) and conB as the target (incoming).
    /// </summary>
    private void MakeLine(Connection conA, Connection conB, Color color) {
        GameObject lineObject = GameObject.Instantiate(LinePrefab);
        LineRenderer lineRenderer = lineObject.GetComponent<LineRenderer> ();
        lineRenderer.material.color = color;

        lineRenderer.SetPosition(0, conA.transform.position);
        lineRenderer.SetPosition(1, conB.transform.position);
        conA.OutgoingConnections.Add(new ConnectionLinerendererCombination(conB, lineRenderer));
        conB.IncomingConnections.Add(new ConnectionLinerendererCombination(conA, lineRenderer));
        conA.OtherConnections.Add(conB);
        conB.OtherConnections.Add(conA);
    }

    /// <summary>
    /// Must be called with the same argument order as MakeLine, because it searches conA's outgoing
    /// list and conB's incoming list.
    /// </summary>
    private void DestroyLine(Connection conA, Connection conB) {
        ConnectionLinerendererCombination connectionLinerendererCombinationOutgoing =
            conA.OutgoingConnections.FirstOrDefault(c => c.Connection == conB);
        Debug.Log("outgoing count: " + conA.OutgoingConnections.Count);
        conA.OutgoingConnections.Remove(
            connectionLinerendererCombinationOutgoing);
        Debug.Log("outgoing count after remove: " + conA.OutgoingConnections.Count);

        ConnectionLinerendererCombination connectionLinerendererCombinationIncoming =
            conB.IncomingConnections.FirstOrDefault(c => c.Connection == conA);
        conB.IncomingConnections.Remove(
            connectionLinerendererCombinationIncoming);
        
        // Both records share one line object, so it is destroyed once, through the incoming
        // record.
        GameObject.Destroy(connectionLinerendererCombinationIncoming.LineRenderer.gameObject);
        conA.OtherConnections.Remove(conB);
        conB.OtherConnections.Remove(conA);
    }

    private void ConnectEngineAndBearing(Connection conA, Connection conB) {
        // Roles are picked by type, so the handler works whichever order the two connections
        // arrive in.
        Connection conEngine = conA.Type == ToolType.Engine ? conA : conB;
        Connection conBearing = conA.Type == ToolType.Bearing ? conA : conB;
        Bearing bearing = conBearing.MainObject.GetComponent<Bearing>();
        // A bearing already driven by an engine or seat is left unchanged and gets no line. The
        // caller still ends its drawing.
        if (!bearing.IsNeutral) {
            return;
        }

        Engine engine = conEngine.MainObject.GetComponent<Engine>();

        engine.Bearings.Add(bearing);
        conBearing.IsBearingConnectedToEngine = true;
        bearing.RotationIcon.SetActive(true);
        bearing.IsNeutral = false;
        bearing.IsControlledByEngine = true;
        // When the bearing's side has no joint, only the bookkeeping changes. The drive is applied
        // to the joint whenever there is one.
        ConfigurableJoint joint = bearing.ParentBlock.GetJointBySide(bearing.Side);
        if (joint != null) {
            joint.angularXDrive = Consts.EngineOnDrive;
            joint.angularYZDrive = Consts.EngineOnDrive;
        }
        MakeLine(conEngine, conBearing, Consts.EngineLineColor);
        Analytics.LogEvent("engine and bearing connected");
    }

    private void DisconnectEngineAndBearing(Connection conA, Connection conB) {
        Connection conEngine = conA.Type == ToolType.Engine ? conA : conB;
        Connection conBearing = conA.Type == ToolType.Bearing ? conA : conB;
        Bearing bearing = conBearing.MainObject.GetComponent<Bearing>();
        Block block = bearing.ParentBlock;
        Engine engine = conEngine.MainObject.GetComponent<Engine>();

        engine.Bearings.Remove(bearing);
        // The side's speed is set to zero before the bearing is released, so it stops turning. It
        // is marked neutral again so it can be connected anew.
        block.SetSpeed(bearing.Side, 0);

        conBearing.IsBearingConnectedToEngine = false;
        bearing.RotationIcon.SetActive(false);
        bearing.IsNeutral = true;
        bearing.IsControlledByEngine = false;
        ConfigurableJoint joint = bearing.ParentBlock.GetJointBySide(bearing.Side);
        if (joint != null) {
            joint.angularXDrive = Consts.EngineNeutralDrive;
            joint.angularYZDrive = Consts.EngineNeutralDrive;
        }
        DestroyLine(conEngine, conBearing);
        Analytics.LogEvent("engine and bearing disconnected");
    }

    private void ConnectDriverSeatAndEngine(Connection conA, Connection conB) {
        Connection conDriverSeat = conA.Type == ToolType.DriverSeat ? conA : conB;
        Connection conEngine = conA.Type == ToolType.Engine ? conA : conB;
        Engine engine = conEngine.MainObject.GetComponent<Engine>();
        
        // A seat-fed engine starts at speed 0. Disconnecting sets it back to MaxSpeed.
        engine.IsInputConnected = true;
        engine.CurrentSpeed = 0f;
        MakeLine(conDriverSeat, conEngine, Consts.DriverSeatLineColor);
        Analytics.LogEvent("driver seat and engine connected");
    }

    private void DisconnectDriverSeatAndEngine(Connection conA, Connection conB) {
        Connection conDriverSeat = conA.Type == ToolType.DriverSeat ? conA : conB;
        Connection conEngine = conA.Type == ToolType.Engine ? conA : conB;
        Engine engine = conEngine.MainObject.GetComponent<Engine>();

        engine.IsInputConnected = false;
        engine.CurrentSpeed = engine.MaxSpeed;
        DestroyLine(conDriverSeat, conEngine);
        Analytics.LogEvent("driver seat and engine disconnected");
    }

    private void ConnectDriverSeatAndJetEngine(Connection conA, Connection conB) {
        Connection conDriverSeat = conA.Type == ToolType.DriverSeat ? conA : conB;
        Connection conEngine = conA.Type == ToolType.JetEngine ? conA : conB;
        JetEngine engine = conEngine.MainObject.GetComponent<JetEngine>();
        
        engine.IsInputConnected = true;
        // Jet engines follow the same rule with force: 0 when connected, MaxForce after
        // disconnecting.
        engine.CurrentForce = 0;
        MakeLine(conDriverSeat, conEngine, Consts.DriverSeatLineColor);
        Analytics.LogEvent("driver seat and jet engine connected");
    }

    private void DisconnectDriverSeatAndJetEngine(Connection conA, Connection conB) {
        Connection conDriverSeat = conA.Type == ToolType.DriverSeat ? conA : conB;
        Connection conEngine = conA.Type == ToolType.JetEngine ? conA : conB;
        JetEngine engine = conEngine.MainObject.GetComponent<JetEngine>();

        engine.IsInputConnected = false;
        engine.CurrentForce = engine.MaxForce;
        DestroyLine(conDriverSeat, conEngine);
        Analytics.LogEvent("driver seat and jet engine disconnected");
    }

    private void ConnectDriverSeatAndBearing(Connection conA, Connection conB) {
        Connection conDriverSeat = conA.Type == ToolType.DriverSeat ? conA : conB;
        Connection conBearing = conA.Type == ToolType.Bearing ? conA : conB;
        DriverSeat driverSeat = conDriverSeat.MainObject.GetComponent<DriverSeat>();
        Bearing bearing = conBearing.MainObject.GetComponent<Bearing>();
        // As with engines, only a neutral bearing can be taken over.
        if (!bearing.IsNeutral) {
            return;
        }
        conBearing.IsBearingConnectedToSeat = true;
        bearing.IsNeutral = false;
        bearing.IsControlledBySeat = true;
        bearing.RotationIcon.SetActive(true);

        driverSeat.Bearings.Add(bearing);
        ConfigurableJoint joint = bearing.ParentBlock.GetJointBySide(bearing.Side);
        if (joint != null) {
            joint.angularXDrive = Consts.ControlledBySeatDrive;
            joint.angularYZDrive = Consts.ControlledBySeatDrive;
            // Resetting the target rotation to identity starts seat control from the joint's rest
            // pose.
            joint.targetRotation = Quaternion.identity;
        }
        MakeLine(conDriverSeat, conBearing, Consts.DriverSeatLineColor);
        Analytics.LogEvent("driver seat and bearing connected");
    }

    private void DisconnectDriverSeatAndBearing(Connection conA, Connection conB) {
        Connection conDriverSeat = conA.Type == ToolType.DriverSeat ? conA : conB;
        Connection conBearing = conA.Type == ToolType.Bearing ? conA : conB;
        DriverSeat driverSeat = conDriverSeat.MainObject.GetComponent<DriverSeat>();
        Bearing bearing = conBearing.MainObject.GetComponent<Bearing>();

        conBearing.IsBearingConnectedToSeat = false;
        bearing.IsNeutral = true;
        bearing.IsControlledBySeat = false;
        bearing.RotationIcon.SetActive(false);

        driverSeat.Bearings.Remove(bearing);
        ConfigurableJoint joint = bearing.ParentBlock.GetJointBySide(bearing.Side);
        if (joint != null) {
            // The seat drive is replaced with the same neutral drive used when an engine is
            // disconnected.
            joint.angularXDrive = Consts.EngineNeutralDrive;
            joint.angularYZDrive = Consts.EngineNeutralDrive;
        }

        DestroyLine(conDriverSeat, conBearing);
        Analytics.LogEvent("driver seat and bearing disconnected");
    }
}
