using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : GameTest {
    private Engine Engine {
        get { return One<Engine>("Engine(Clone)"); }
    }

    private JetEngine Jet {
        get { return One<JetEngine>("JetEngine(Clone)"); }
    }

    private static Block RigBlock {
        get { return All<Block>("Block(Clone)")[0]; }
    }

    private void EnterRig() {
        BuildRig();
        Wire(EnginePoint, BearingPoint);
        Wire(SeatPoint, EnginePoint);
        Wire(SeatPoint, BackBearingPoint);
        Wire(SeatPoint, JetPoint);
        Build.Change(ToolType.Nothing);
        Play("look " + Down(-2.2f, 0.3f), "click Enter");
    }

    [Fact]
    public void TheEngineSetupPopupEditsMaxSpeed() {
        BuildRig();
        Play("look " + Down(2.3f, 0.3f), "click EngineSetup");
        EngineSetupPopup popup = Build.EngineSetupPopup;
        Assert.True(popup.gameObject.activeSelf && popup.DarkBack.activeSelf);
        Assert.Equal(10, popup.Slider.value);
        Play("slider Speed 20", "key Z", "key Z", "key X");
        Assert.Equal(19, Engine.MaxSpeed);
        Assert.Equal("19", popup.SpeedValueText.text);
        Play("key Q");
        Assert.False(popup.gameObject.activeSelf || popup.DarkBack.activeSelf);
        Play("click EngineSetup", "click Close");
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TheJetEngineSetupPopupEditsMaxForce() {
        BuildRig();
        Play("look " + Down(4.3f, 0.3f), "click JetEngineSetup");
        JetEngineSetupPopup popup = Build.JetEngineSetupPopup;
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(10, popup.Slider.value);
        Play("slider Thrust 25", "key X");
        Assert.Equal(26, Jet.MaxForce);
        Assert.Equal("26", popup.ThrustValueText.text);
        Play("click Close");
        Assert.False(popup.gameObject.activeSelf || popup.DarkBack.activeSelf);
    }

    [Fact]
    public void EnteringTheSeatStartsTheCarWithItsWiredEnginesAndAsksForAnAd() {
        Play("wait " + (int) (Consts.AdsMinDelay / Time.deltaTime));
        BuildRig();
        Wire(SeatPoint, EnginePoint);
        Wire(SeatPoint, JetPoint);
        Build.Change(ToolType.Nothing);
        string output = Play("look " + Down(-2.2f, 0.3f), "click Enter");
        CarController car = Game.CarController;
        Assert.Same(One<DriverSeat>("DriverSeat(Clone)"), car.DriverSeat);
        Assert.Equal(new[] { Engine }, car.Engines);
        Assert.Equal(new[] { Jet }, car.JetEngines);
        Assert.True(car.gameObject.activeSelf && Game.CarCamera.activeSelf && Game.CarUI.activeSelf);
        Assert.False(Game.CharacterUI.activeSelf || Build.gameObject.activeSelf);
        Assert.Same(car.DriverSeat.transform, Game.CarCameraTarget.parent);
        Assert.Contains("ad: interstitial shown", output);
    }

    [Fact]
    public void DrivingTurnsTheWiredBearingsAndPushesTheJets() {
        EnterRig();
        Play("key W 25");
        Assert.Equal(4, Engine.CurrentSpeed, 3);
        Assert.True(RigBlock.LeftBearingJoint.targetAngularVelocity == Vector3.left * Engine.CurrentSpeed);
        Assert.Equal(Jet.MaxForce, Jet.CurrentForce);
        Play("key A");
        Quaternion steer = RigBlock.BackBearingJoint.targetRotation;
        Assert.True(steer * Vector3.up == Quaternion.AngleAxis(30, Vector3.back) * Vector3.up);
        Play("key S", "key D");
        Assert.Equal(0, Jet.CurrentForce);
        steer = RigBlock.BackBearingJoint.targetRotation;
        Assert.True(steer * Vector3.up == Quaternion.AngleAxis(-30, Vector3.back) * Vector3.up);
    }

    [Fact]
    public void LeavingTheCarGoesBackToThePlayerAndStopsEveryEngine() {
        EnterRig();
        Play("key W 25", "key Q");
        Assert.True(Build.gameObject.activeSelf && Game.CharacterUI.activeSelf);
        Assert.False(Game.CarController.gameObject.activeSelf || Game.CarCamera.activeSelf || Game.CarUI.activeSelf);
        Assert.Null(Game.CarCameraTarget.parent);
        Assert.Equal(0, Engine.CurrentSpeed);
        Assert.Equal(0, Jet.CurrentForce);
        Play("look " + Down(-2.2f, 0.3f), "click Enter", "touch CarUp 5", "touch CarExit");
        Assert.True(Build.gameObject.activeSelf);
        Assert.Equal(0, Engine.CurrentSpeed);
    }

    [Fact]
    public void UnwiredEnginesRunAtTheirSetupValueAtOnce() {
        BuildRig();
        Wire(EnginePoint, BearingPoint);
        Play("look " + Down(2.3f, 0.3f), "click EngineSetup", "slider Speed 20");
        Assert.Equal(20, Engine.CurrentSpeed);
        Assert.True(RigBlock.LeftBearingJoint.targetAngularVelocity == Vector3.left * 20);
        Place(ToolType.Block, Down(-1.9f, 0.1f));
        Place(ToolType.Bearing, "-1.7 3 0.3 0 -1 0");
        Place(ToolType.JetEngine, "-1.7 2 -1.2 0 -1 1");
        Play("wait 1");
        JetEngine jet = All<JetEngine>("JetEngine(Clone)")[1];
        Rigidbody body = jet.GetComponent<MultiBlock>().Root.GetComponent<Rigidbody>();
        Assert.True(body.lastForce == jet.transform.forward * jet.MaxForce * Consts.JetThrustMultiplier);
        Assert.Equal(jet.MaxForce, jet.CurrentForce);
    }

    [Fact]
    public void ThrottleRisesToMaxReversesToHalfAndCoastsToZeroWhileSteeringReturnsToCentre() {
        EnterRig();
        DriverSeat seat = Game.CarController.DriverSeat;
        Play("touch CarUp 100");
        Assert.Equal(Engine.MaxSpeed, Engine.CurrentSpeed);
        Play("wait 10");
        Assert.Equal(Engine.MaxSpeed - 10 * 0.02f * Consts.EngineGasChangeSpeed, Engine.CurrentSpeed, 3);
        Play("touch CarDown 200");
        Assert.Equal(-Engine.MaxSpeed / 2, Engine.CurrentSpeed);
        Play("wait 100");
        Assert.Equal(0, Engine.CurrentSpeed);
        Play("touch CarLeft");
        Assert.Equal(Consts.SeatRotateAngle, seat.WheelRotation);
        Play("touch CarRight");
        Assert.Equal(-Consts.SeatRotateAngle, seat.WheelRotation);
        Play("wait 1");
        Assert.Equal(0, seat.WheelRotation);
    }
}
