/*
 * Checks the wiring tool on the rig from BuildRig. Pressing the place key on a source connection
 * and then on a target adds a wire with its effect and line, and repeating the same two presses
 * removes it. The tests read the engine's bearing list, the block's joint drives, the hover scale
 * of connection points, the static Connection.Active flag and the tool's preview updater. One test
 * calls ItemsConnector directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WiringTests : GameTest {
    private ConnectionToolPreviewUpdater Updater {
        get { return ((ConnectionControl) Build.ToolsControls[ToolType.Connection]).PreviewUpdater; }
    }

    private static Block RigBlock {
        // BuildRig places one block, so the first clone is the rig's block.
        get { return All<Block>("Block(Clone)")[0]; }
    }

    private static Bearing LeftBearing {
        get { return RigBlock.LeftBearing.GetComponentInChildren<Bearing>(); }
    }

    [Fact]
    public void TwoClicksWireEachPairWithItsEffectAndLine() {
        BuildRig();
        Wire(EnginePoint, BearingPoint);
        Wire(SeatPoint, EnginePoint);
        Wire(SeatPoint, BackBearingPoint);
        Wire(SeatPoint, JetPoint);
        Engine engine = One<Engine>("Engine(Clone)");
        // Only the engine-to-bearing wire adds the bearing to the engine's list. The seat wires
        // instead mark the engine and jet engine as having input and put the back bearing under
        // seat control.
        Assert.Equal(new[] { LeftBearing }, engine.Bearings);
        Assert.True(LeftBearing.IsControlledByEngine && LeftBearing.RotationIcon.activeSelf);
        Assert.Equal(Consts.EngineOnDrive, RigBlock.LeftBearingJoint.angularXDrive);
        Assert.True(engine.IsInputConnected);
        Assert.True(RigBlock.BackBearing.GetComponentInChildren<Bearing>().IsControlledBySeat);
        Assert.Equal(Consts.ControlledBySeatDrive, RigBlock.BackBearingJoint.angularYZDrive);
        Assert.True(One<JetEngine>("JetEngine(Clone)").IsInputConnected);
        LineRenderer line = engine.GetComponentInChildren<Connection>().OutgoingConnections[0].LineRenderer;
        Assert.Equal(Consts.EngineLineColor, line.material.color);
        // Vector3 == allows a tiny difference, so the line ends only need to sit at the two
        // connection points.
        Assert.True(line.GetPosition(0) == engine.GetComponentInChildren<Connection>().transform.position);
        Assert.True(line.GetPosition(1) == LeftBearing.transform.parent.GetComponentInChildren<Connection>().transform.position);
        Connection seat = One<DriverSeat>("DriverSeat(Clone)").Connection;
        // The seat's outgoing wires keep the order in which they were made.
        Assert.Equal(new[] { ToolType.Engine, ToolType.Bearing, ToolType.JetEngine }, seat.OutgoingConnections.Select(c => c.Connection.Type));
        Assert.All(seat.OutgoingConnections, c => Assert.Equal(Consts.DriverSeatLineColor, c.LineRenderer.material.color));
    }

    [Fact]
    public void TheSameTwoClicksAgainRemoveTheWireAndUndoItsEffect() {
        BuildRig();
        Wire(EnginePoint, BearingPoint);
        Wire(SeatPoint, EnginePoint);
        Wire(EnginePoint, BearingPoint);
        Wire(SeatPoint, EnginePoint);
        Play("wait 1");
        Engine engine = One<Engine>("Engine(Clone)");
        Assert.Empty(engine.Bearings);
        Assert.True(LeftBearing.IsNeutral && !LeftBearing.RotationIcon.activeSelf);
        Assert.Equal(Consts.EngineNeutralDrive, RigBlock.LeftBearingJoint.angularXDrive);
        Assert.False(engine.IsInputConnected);
        Assert.Equal(engine.MaxSpeed, engine.CurrentSpeed);
        // The single Line(Clone) left here also exists when no wire was ever made, as the next
        // test shows.
        Assert.Single(All<LineRenderer>("Line(Clone)"));
    }

    [Fact]
    public void AWrongPairOrAClickOnNothingEndsTheSelectionWithoutAWire() {
        BuildRig();
        // Engine to seat is the reverse of a registered pair, and bearing to jet engine is no pair
        // at all, so each of these ends the selection.
        Wire(EnginePoint, SeatPoint);
        Assert.False(Updater.Showing);
        Wire(BearingPoint, JetPoint);
        Assert.False(Updater.Showing);
        Play("look " + EnginePoint, "key E");
        Assert.True(Updater.Showing);
        // Looking upward from above the rig hits nothing, which cancels a started selection.
        Play("look 0 3 -3 0 1 0", "key E");
        Assert.False(Updater.Showing);
        Assert.False(Updater.LineRenderer.gameObject.activeSelf);
        Assert.Single(All<LineRenderer>("Line(Clone)"));
    }

    [Fact]
    public void OnlyTheHoveredConnectionGrowsUntilTheToolIsLeft() {
        BuildRig();
        Build.Change(ToolType.Connection);
        Play("look " + EnginePoint);
        Transform engine = One<Engine>("Engine(Clone)").GetComponentInChildren<Connection>().transform;
        Transform seat = One<DriverSeat>("DriverSeat(Clone)").Connection.transform;
        // 0.18 is the hovered scale and 0.15 the resting one. Pressing on the seat starts a
        // selection from it, and the growth moves from the engine to the seat.
        Assert.Equal(0.18f, engine.localScale.x, 4);
        Play("look " + SeatPoint, "key E");
        Assert.Equal(0.15f, engine.localScale.x, 4);
        Assert.Equal(0.18f, seat.localScale.x, 4);
        Assert.True(Updater.Showing && Connection.Active);
        // Scrolling to another tool resets the scale, the preview and the static Active flag.
        Play("scroll 1");
        Assert.Equal(0.15f, seat.localScale.x, 4);
        Assert.False(Updater.Showing || Updater.LineRenderer.gameObject.activeSelf || Connection.Active);
    }

    [Fact]
    public void TheToggleButtonReversesAWiredBearingsSpinAndMirrorsItsIcon() {
        BuildRig();
        Play("look " + BearingPoint);
        // The toggle button stays hidden over a bearing with no engine wired to it.
        Assert.False(Game.ToggleRotationButton.activeSelf);
        Wire(EnginePoint, BearingPoint);
        Play("look " + BearingPoint);
        Vector3 before = RigBlock.LeftBearingJoint.targetAngularVelocity;
        Play("click ToggleRotation");
        Assert.Equal(-1, RigBlock.LeftMultiplier);
        Assert.Equal(-1, LeftBearing.RotationIcon.transform.localScale.x);
        Assert.True(RigBlock.LeftBearingJoint.targetAngularVelocity == -before);
        // A zero velocity would pass the negation check trivially, so this check gives it meaning.
        Assert.NotEqual(Vector3.zero, before);
    }

    [Fact]
    public void OnlyPairsInTheirRegisteredOrderCanConnect() {
        // Builds a bare Connection with only its Type set, so these checks use nothing but the two
        // types and their order.
        Connection Of(ToolType type) {
            Connection connection = new GameObject("Test connection").AddComponent<Connection>();
            connection.Type = type;
            return connection;
        }
        var connector = new ItemsConnector();
        Assert.True(connector.CanConnect(Of(ToolType.DriverSeat), Of(ToolType.Engine)));
        Assert.False(connector.CanConnect(Of(ToolType.Engine), Of(ToolType.DriverSeat)));
        Assert.True(connector.CanConnect(Of(ToolType.Engine), Of(ToolType.Bearing)));
        Assert.False(connector.CanConnect(Of(ToolType.Bearing), Of(ToolType.Engine)));
        Assert.False(connector.CanConnect(Of(ToolType.Engine), Of(ToolType.JetEngine)));
    }
}
