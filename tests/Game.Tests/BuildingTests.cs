using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingTests : GameTest {
    private static void At(float x, float y, float z, Component part) {
        Vector3 position = part.transform.position;
        Assert.True(position == new Vector3(x, y, z), position.ToString());
    }

    [Fact]
    public void BlockIsPlacedOnTheGroundAndOnABlockFaceSnappedToTheGrid() {
        string output = Place(ToolType.Block, Down(0.1f, 0.1f));
        Place(ToolType.Block, Down(0.4f, 0.3f));
        Block[] blocks = All<Block>("Block(Clone)");
        At(0.25f, 0.25f, 0.25f, blocks[0]);
        At(0.25f, 0.75f, 0.25f, blocks[1]);
        Assert.True(blocks[0].IsGrounded);
        Assert.False(blocks[1].IsGrounded);
        Assert.Same(One<Root>("Ground"), blocks[1].Root);
        Assert.Equal(new Point(0, 1, 0), blocks[1].PointInRoot);
        Assert.Contains("sound: place", output);
    }

    [Fact]
    public void BlockIsPlacedThroughABlockProxy() {
        Place(ToolType.Block, Down(0.1f, 0.1f));
        var extra = new GameObject("Extra");
        extra.transform.parent = All<Block>("Block(Clone)")[0].transform;
        extra.transform.localPosition = new Vector3(0, 0, 0.5f);
        extra.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        extra.AddComponent<BlockProxy>().Block = All<Block>("Block(Clone)")[0];
        Place(ToolType.Block, Down(0.3f, 0.6f));
        At(0.25f, 0.75f, 0.75f, All<Block>("Block(Clone)")[1]);
        Assert.Same(One<Root>("Ground"), All<Block>("Block(Clone)")[1].Root);
    }

    [Fact]
    public void BlockIsPlacedOnAMultiBlocksFreeFaceButNotOnABlockedOne() {
        Place(ToolType.Engine, "2.1 2 -1.9 0 -1 1");
        Place(ToolType.DriverSeat, "-2.1 2 -1.9 0 -1 1");
        Place(ToolType.Block, Down(2.3f, 0.8f));
        Place(ToolType.Block, Down(-2.2f, 0.3f));
        Block block = Assert.Single(All<Block>("Block(Clone)"));
        At(2.25f, 0.75f, 0.75f, block);
        Assert.Same(One<Root>("Ground"), block.Root);
    }

    [Fact]
    public void BearingIsPlacedOnAFreeFaceOnly() {
        Place(ToolType.Block, Down(0.1f, 0.1f));
        Build.Change(ToolType.Bearing);
        Play("look -2 0.25 0.3 1 0 0", "look -2 0.25 0.3 0 1 0", "key E", "key E");
        Place(ToolType.Bearing, "-2 0.25 0.3 1 0 0");
        Block block = All<Block>("Block(Clone)")[0];
        Bearing bearing = Assert.Single(All<Bearing>("Disk"), b => b.ParentBlock != null);
        Assert.Same(bearing.RootObject, block.LeftBearing);
        Assert.Equal(Side.Left, bearing.Side);
        At(0, 0.25f, 0.25f, bearing);
        Assert.False(Game.BearingPreview.activeSelf);
    }

    [Fact]
    public void WheelIsFixedToAFreeFaceAndJointedOnABearing() {
        Place(ToolType.Block, Down(0.1f, 0.1f));
        Place(ToolType.Wheel, "2 0.25 0.3 -1 0 0");
        Place(ToolType.Bearing, "-2 0.25 0.3 1 0 0");
        Place(ToolType.Wheel, "-2 0.25 0.3 1 0 0");
        Block block = All<Block>("Block(Clone)")[0];
        Wheel[] wheels = All<Wheel>("Wheel(Clone)");
        Assert.Same(block.transform, wheels[0].transform.parent);
        At(0.75f, 0.25f, 0.25f, wheels[0]);
        ConfigurableJoint joint = wheels[1].transform.parent.GetComponent<ConfigurableJoint>();
        Assert.Same(joint, block.LeftBearingJoint);
        Assert.Equal(ConfigurableJointMotion.Free, joint.angularXMotion);
        Assert.Equal(ConfigurableJointMotion.Locked, joint.angularZMotion);
        Assert.Equal(Consts.WheelMass, joint.GetComponent<Rigidbody>().mass);
    }

    [Fact]
    public void MultiBlocksArePlacedOnTheGroundOnABlockOnAMultiBlockAndAcrossABearing() {
        Place(ToolType.Engine, "2.1 2 -1.9 0 -1 1");
        Place(ToolType.Block, Down(0.1f, 0.1f));
        Place(ToolType.DriverSeat, "0.3 2 -1.2 0 -1 1");
        Place(ToolType.JetEngine, Down(2.3f, 0.3f));
        Root ground = One<Root>("Ground");
        MultiBlock engine = One<MultiBlock>("Engine(Clone)");
        Assert.True(engine.Blocks.All(b => b.IsGrounded && b.Root == ground && b.MultiBlock == engine));
        At(0.25f, 0.75f, 0.25f, One<MultiBlock>("DriverSeat(Clone)"));
        Assert.Same(ground, One<MultiBlock>("DriverSeat(Clone)").Root);
        At(2.25f, 0.75f, 0.25f, One<MultiBlock>("JetEngine(Clone)"));
        Assert.Same(ground, One<MultiBlock>("JetEngine(Clone)").Root);

        Place(ToolType.Block, Down(-1.9f, 0.1f));
        Place(ToolType.Bearing, "-1.7 3 0.3 0 -1 0");
        Place(ToolType.Engine, "-1.7 2 -1.2 0 -1 1");
        MultiBlock acrossBearing = All<MultiBlock>("Engine(Clone)")[1];
        ConfigurableJoint joint = acrossBearing.Root.GetComponent<ConfigurableJoint>();
        Assert.Same(joint, All<Block>("Block(Clone)")[1].UpBearingJoint);
        Assert.Equal(ConfigurableJointMotion.Free, joint.angularYMotion);
        Assert.Same(acrossBearing.Root, acrossBearing.Blocks[1].Root);
        Assert.False(acrossBearing.Blocks[0].IsGrounded);
    }

    [Fact]
    public void PartIsRefusedWhileItsPreviewOverlapsAPlacedPart() {
        Place(ToolType.Block, Down(0.1f, 0.6f));
        Place(ToolType.Engine, "0.1 2 -1.9 0 -1 1");
        Assert.True(Game.EnginePreview.GetComponent<Preview>().IsCollided);
        Assert.Empty(All<Engine>("Engine(Clone)"));
    }

    [Fact]
    public void DeletingABlockUnwiresItsBearingsAndDeletingAPartCutsItsWires() {
        BuildRig();
        Wire(EnginePoint, BearingPoint);
        Wire(SeatPoint, EnginePoint);
        Build.Change(ToolType.Nothing);
        string output = Play("look " + Down(-0.3f, 0.25f), "key R", "look " + Down(0.3f, 0.3f), "key R");
        Assert.True(All<Wheel>("Wheel(Clone)").Single().transform.position.z < 0);
        Assert.Single(All<ConfigurableJoint>("object"));
        Assert.Empty(All<Block>("Block(Clone)"));
        Assert.Empty(One<Engine>("Engine(Clone)").Bearings);
        Assert.Contains("analytics: engine and bearing disconnected", output);
        Assert.Contains("sound: delete", output);
        Assert.Single(All<Transform>("Effect(Clone)"));

        Wire(SeatPoint, JetPoint);
        Build.Change(ToolType.Nothing);
        output = Play("look " + Down(2.3f, 0.8f), "key R", "look " + Down(4.3f, 0.8f), "key R");
        Assert.Empty(All<Engine>("Engine(Clone)"));
        Assert.Empty(All<JetEngine>("JetEngine(Clone)"));
        Assert.Single(One<Root>("Ground").Blocks);
        Assert.Empty(One<DriverSeat>("DriverSeat(Clone)").Connection.OutgoingConnections);
        Assert.Contains("analytics: driver seat and engine disconnected", output);
        Assert.Contains("analytics: driver seat and jet engine disconnected", output);
    }

    [Fact]
    public void DeletingAWiredBearingUnwiresIt() {
        Place(ToolType.Block, Down(0.1f, 0.1f));
        Place(ToolType.Bearing, "-2 0.25 0.3 1 0 0");
        Place(ToolType.DriverSeat, "-2.1 2 -1.9 0 -1 1");
        Wire(SeatPoint, BearingPoint);
        Build.Change(ToolType.Nothing);
        string output = Play("look -2 0.25 0.3 1 0 0", "key R", "wait 1");
        Assert.True(All<Block>("Block(Clone)")[0].LeftBearing == null);
        Assert.Empty(One<DriverSeat>("DriverSeat(Clone)").Bearings);
        Assert.Contains("analytics: driver seat and bearing disconnected", output);
    }

    [Fact]
    public void BearingFacesAreTestedYFirstAndTheCentreHasNone() {
        var block = new GameObject("Test block").AddComponent<Block>();
        GameObject diagonal = Object.Instantiate(Game.BearingPrefab, new Vector3(0.25f, 0.25f, 0), Quaternion.identity);
        block.SetBearing(diagonal);
        Assert.Same(diagonal, block.UpBearing);
        Assert.Equal(Side.Up, diagonal.GetComponentInChildren<Bearing>().Side);
        Assert.Same(diagonal, block.GetBearing(diagonal.transform));
        Assert.False(block.IsTherePlaceForNewBearing(diagonal));
        Assert.True(block.IsTherePlaceForNewBearing(Object.Instantiate(Game.BearingPrefab, new Vector3(0.25f, 0, 0), Quaternion.identity)));
        Assert.False(block.IsTherePlaceForNewBearing(Object.Instantiate(Game.BearingPrefab, new Vector3(0.1f, 0.1f, 0.1f), Quaternion.identity)));
    }

    [Fact]
    public void RootFindsAMultiBlocksBlockByCellUnlessItsFaceIsBlocked() {
        var root = new GameObject("Test root").AddComponent<Root>();
        root.transform.position = new Vector3(10, 0, 0);
        root.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        var block = new GameObject("Test block").AddComponent<Block>();
        block.transform.parent = root.transform;
        block.transform.localPosition = new Vector3(-0.25f, 0.25f, 0.75f);
        block.transform.localRotation = Quaternion.identity;
        block.BlockedNormals.Add(Vector3.forward);
        root.Put(block);
        Assert.Equal(new Point(-1, 0, 1), block.PointInRoot);
        Vector3 top = block.transform.position + Vector3.up * 0.25f;
        Vector3 front = block.transform.position + root.transform.forward * 0.25f;
        Assert.Same(block, root.GetBlockFromMultiBlock(top + root.transform.right * 0.2f, Vector3.up));
        Assert.Null(root.GetBlockFromMultiBlock(front, root.transform.forward));
        Assert.Null(root.GetBlockFromMultiBlock(top + Vector3.up * 0.5f, Vector3.up));
        root.Delete(block);
        Assert.Null(root.GetBlockFromMultiBlock(top, Vector3.up));
    }
}
