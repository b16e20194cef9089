/*
 * Drives a built vehicle from its driver seat. Init collects the Engine and JetEngine objects
 * linked from the seat's outgoing connections. Update then reads touch actions or the W/S/A/D keys
 * every frame, ramps engine speeds, sets jet force and writes the seat's steering value. Q or the
 * exit action returns to character mode and zeroes every engine.
 */
using System.Collections.Generic;
using TouchControlsKit;
using UnityEngine;

public class CarController : MonoBehaviour {
    public bool _upDown;
    public bool _downDown;
    public bool _leftDown;
    public bool _rightDown;

    public DriverSeat DriverSeat;
    public List<Engine> Engines;
    public List<JetEngine> JetEngines;

    public CamerasManager CamerasManager;

    public void Init(DriverSeat driverSeat) {
        DriverSeat = driverSeat;
        Engines = new List<Engine>();
        JetEngines = new List<JetEngine>();
        // Only links whose Type is Engine or JetEngine are kept; all others are ignored.
        foreach (var to in DriverSeat.Connection.OutgoingConnections) {
            if (to.Connection.Type == ToolType.Engine) {
                Engines.Add(to.Connection.MainObject.GetComponent<Engine>());
            }
            else if (to.Connection.Type == ToolType.JetEngine) {
                JetEngines.Add(to.Connection.MainObject.GetComponent<JetEngine>());
            }
        }
    }

    void Update() {
        // Either the touch action or the keyboard key counts as held.
        _upDown = TCKInput.GetAction("CarUp", EActionEvent.Press) || Input.GetKey(KeyCode.W);
        _downDown = TCKInput.GetAction("CarDown", EActionEvent.Press) || Input.GetKey(KeyCode.S);
        _leftDown = TCKInput.GetAction("CarLeft", EActionEvent.Press) || Input.GetKey(KeyCode.A);
        _rightDown = TCKInput.GetAction("CarRight", EActionEvent.Press) || Input.GetKey(KeyCode.D);

        // Throttle wins over brake when both are held.
        if (_upDown) {
            for (int i = 0; i < Engines.Count; i++) {
                var engine = Engines[i];
                // Speed rises at 2 * 4 = 8 units per second, capped at MaxSpeed. Example: MaxSpeed
                // 10, speed 9.95 and deltaTime 0.02 give 10.11, which is clamped to 10.
                engine.CurrentSpeed = Mathf.Min(engine.CurrentSpeed + Time.deltaTime * Consts.EngineGasChangeSpeed * 2, engine.MaxSpeed);
            }
            
            for (int i = 0; i < JetEngines.Count; i++) {
                var jetEngine = JetEngines[i];
                jetEngine.CurrentForce = jetEngine.MaxForce;
            }
        }
        else if (_downDown) {
            for (int i = 0; i < Engines.Count; i++) {
                var engine = Engines[i];
                // Reverse is capped at half the forward limit, for example -5 when MaxSpeed is 10.
                engine.CurrentSpeed = Mathf.Max(engine.CurrentSpeed - Time.deltaTime * Consts.EngineGasChangeSpeed * 2, -engine.MaxSpeed / 2);
            }
            for (int i = 0; i < JetEngines.Count; i++) {
                var jetEngine = JetEngines[i];
                jetEngine.CurrentForce = 0;
            }
        }
        else {
            // With no input, speed coasts toward zero at 4 units per second from either side and
            // stops at exactly zero. Jet force keeps its last value.
            for (int i = 0; i < Engines.Count; i++) {
                var engine = Engines[i];
                if (engine.CurrentSpeed > 0f) {
                    engine.CurrentSpeed = Mathf.Max(engine.CurrentSpeed - Time.deltaTime * Consts.EngineGasChangeSpeed, 0f);
                } else if (engine.CurrentSpeed < 0f) {
                    engine.CurrentSpeed = Mathf.Min(engine.CurrentSpeed + Time.deltaTime * Consts.EngineGasChangeSpeed, 0f);
                }
            }
        }

        if (_leftDown) {
            // Left wins over right; with neither held, steering returns to 0.
            DriverSeat.WheelRotation = Consts.SeatRotateAngle;
        }
        else if (_rightDown) {
            DriverSeat.WheelRotation = -Consts.SeatRotateAngle;
        }
        else {
            DriverSeat.WheelRotation = 0f;
        }
        
        // Exiting also zeroes every engine speed and jet force, so nothing keeps pushing once the
        // driver is out.
        if (TCKInput.GetAction("CarExit", EActionEvent.Down) || Input.GetKeyDown(KeyCode.Q)) {
            CamerasManager.SwitchToCharacterMode();
            for (int i = 0; i < Engines.Count; i++) {
                var engine = Engines[i];
                engine.CurrentSpeed = 0;
            }
            
            for (int i = 0; i < JetEngines.Count; i++) {
                var jetEngine = JetEngines[i];
                jetEngine.CurrentForce = 0;
            }
        }
    }
}
