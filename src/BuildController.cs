/*
 * Runs the building tool loop. The scroll wheel and the Change methods cycle through ToolType
 * values, calling onExit on the old tool's IControl and OnEnter on the new one. Place and Delete
 * only set flags, which the next FixedUpdate consumes, so tool use and removal happen in the
 * physics step. Each FixedUpdate also ticks the selected tool and casts a ray forward to show the
 * context button that matches the target. DeleteFixed removes the hit block, wheel, bearing or
 * multiblock, first breaking its links through ItemsConnector.
 */
using System;
using System.Collections.Generic;
using TouchControlsKit;
using UnityEngine;

public class BuildController : MonoBehaviour {
    /// <summary>
    /// Filled through SetupTool. Every ToolType the selection can reach must be registered, because
    /// lookups use the indexer, which throws on a missing key.
    /// </summary>
    public Dictionary<ToolType, IControl> ToolsControls = new Dictionary<ToolType, IControl>();

    public ItemsConnector ItemsConnector;

    /// <summary>
    /// UI calls set these flags, and each one is cleared when its action runs in FixedUpdate.
    /// </summary>
    private bool _placeDown;
    private bool _deleteDown;

    public ToolType SelectedTool {
        get { return _selectedTool; }
        private set { _selectedTool = value; }
    }

    private ToolType _selectedTool;

    public LayerMask PreviewLayerMask;

    public GameObject EngineSetupButton;
    public EngineSetupPopup EngineSetupPopup;

    public GameObject JetEngineSetupButton;
    public JetEngineSetupPopup JetEngineSetupPopup;
    
    public GameObject EnterVehicleButton;

    public CamerasManager CamerasManager;
    public CarController CarController;

    public AudioSource AudioSource;

    /// <summary>
    /// Dictionary.Add throws if this type is already registered.
    /// </summary>
    public void SetupTool(ToolType type, IControl control) {
        ToolsControls.Add(type, control);
    }

    /// <summary>
    /// Polled per frame; each scroll step moves the selection by one tool in that direction.
    /// </summary>
    private void Update() {
        if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
            Debug.Log("wheel +");
            Change();
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
            Debug.Log("wheel -");
            ChangeReverse();
        }
    }
    
    void FixedUpdate() {
        // Place wins when both flags are set in the same step. The delete flag stays set and runs
        // on the following step.
        if (_placeDown) {
            PlaceFixed();
        }
        else if (_deleteDown) {
            DeleteFixed();
        }
        // This runs every physics step, so a control must be registered for the current selection
        // before the first FixedUpdate.
        GetSelectedToolControl().OnFixedUpdate();

        // All three buttons are hidden every step and at most one is shown again, so a button
        // disappears as soon as the ray leaves its target.
        EngineSetupButton.SetActive(false);
        EnterVehicleButton.SetActive(false);
        JetEngineSetupButton.SetActive(false);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            // Checks run in the order Engine, DriverSeat, JetEngine on the hit collider itself,
            // and the first match picks the button.
            if (hit.collider.GetComponent<Engine>()) {
                EngineSetupButton.SetActive(true);
            }
            else if (hit.collider.GetComponent<DriverSeat>()) {
                EnterVehicleButton.SetActive(true);
            }
            else if (hit.collider.GetComponent<JetEngine>()) {
                JetEngineSetupButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Casts its own ray at click time rather than reusing the last physics step's result.
    /// </summary>
    public void EnterVehicleClicked() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            var driverSeat = hit.collider.GetComponent<DriverSeat>();
            if (driverSeat) {
                // Only a collider carrying DriverSeat leads to vehicle control, the camera switch
                // and an interstitial ad.
                CarController.Init(driverSeat);
                CamerasManager.SwitchToCarMode(driverSeat.transform);
                Ads.ShowInterstitial();
            }

        }
    }

    private IControl GetSelectedToolControl() {
        return ToolsControls[_selectedTool];
    }

    public void Place() {
        _placeDown = true;
    }

    public void PlaceFixed() {
        GetSelectedToolControl().OnUse();
        _placeDown = false;
    }

    private void DeleteFixed() {
        // Cleared first so the request is consumed even when the ray hits nothing.
        _deleteDown = false;
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        RaycastHit hit;
        // Only the Default and Bearing layers are tested here, unlike the preview rays, which use
        // PreviewLayerMask.
        if (Physics.Raycast(transform.position, forward, out hit, Consts.RayLength, LayerMask.GetMask("Default", "Bearing"))) {
            Block block = hit.collider.GetComponent<Block>();
            if (block == null) {
                // Secondary colliders carry a BlockProxy instead of a Block, so the block is
                // resolved through it.
                BlockProxy blockProxy = hit.collider.GetComponent<BlockProxy>();
                if (blockProxy != null) {
                    block = blockProxy.Block;
                }
            }
            if (block != null) {
                var root = block.Root;
                // Root drops the block first. Unity defers Destroy to the end of the frame, so the
                // block's fields stay readable for the effect, sound and bearing steps.
                root.Delete(block);

                if (block.EffectPrefab != null) {
                    Instantiate(block.EffectPrefab, block.transform.position, block.transform.rotation);
                }

                if (block.DeleteSound != null) {
                    AudioSource.clip = block.DeleteSound;
                    AudioSource.Play();
                }
                var listOfbearings = block.GetListOfBearings();
                for (var i = 0; i < listOfbearings.Count; i++) {
                    var bearing = listOfbearings[i];
                    // Only non-neutral bearings hold a link. Each one is broken through the first
                    // entry in the sibling Connection's OtherConnections.
                    if (!bearing.IsNeutral) {
                        var from = bearing.transform.parent.GetComponentInChildren<Connection>();
                        var to = from.OtherConnections[0];
                        ItemsConnector.Disconnect(from, to);
                    }
                }

                Destroy(block.gameObject);

            }
            else if (hit.collider.GetComponent<Wheel>() != null) {
                var wheel = hit.collider.GetComponent<Wheel>();
                // When the wheel's root sits under an object with a ConfigurableJoint, that parent
                // is destroyed so the joint goes with it.
                if (wheel.RootObject.transform.parent.GetComponent<ConfigurableJoint>()) {
                    Destroy(wheel.RootObject.transform.parent.gameObject);
                }
                else {
                    Destroy(wheel.RootObject);
                }
            }
            else if (hit.collider.GetComponent<Bearing>() != null) {
                var bearing = hit.collider.GetComponent<Bearing>();
                
                if (!bearing.IsNeutral) {
                    var from = bearing.transform.parent.GetComponentInChildren<Connection>();
                    var to = from.OtherConnections[0];
                    ItemsConnector.Disconnect(from, to);
                }
                Destroy(bearing.RootObject);
            }
            else if (hit.collider.GetComponent<MultiBlock>() != null || hit.collider.GetComponent<MultiBlockProxy>() != null) {
                var multiBlock = hit.collider.GetComponent<MultiBlock>();
                if (multiBlock == null) {
                    multiBlock = hit.collider.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                
                if (multiBlock.GetComponent<Engine>() || multiBlock.GetComponent<JetEngine>()) {
                    var connection = multiBlock.GetComponentInChildren<Connection>();
                    
                    // Walks from the end so the remaining indices stay valid if Disconnect removes
                    // entries from OtherConnections.
                    for (int i = connection.OtherConnections.Count  - 1; i >= 0; i--) {
                        var to = connection.OtherConnections[i];
                        ItemsConnector.Disconnect(connection, to);    
                    }
                }
                else if(multiBlock.GetComponent<DriverSeat>()) {
                    var connection = multiBlock.GetComponentInChildren<Connection>();
                    
                    for (int i = connection.OtherConnections.Count  - 1; i >= 0; i--) {
                        var to = connection.OtherConnections[i];
                        ItemsConnector.Disconnect(connection, to);    
                    }
                }
                // Runs for every kind of multiblock, after any links have been dropped.
                var root = multiBlock.Root;
                root.DeleteMultiblock(multiBlock);
                
                Destroy(multiBlock.gameObject);
            }
            else {
                Debug.Log("what to delete? " + hit.collider.name);
            }
        }
        else {
            Debug.Log("cant delete air");
        }
    }

    public void Delete() {
        _deleteDown = true;
    }

    public void Change() {
        Debug.Log("change");
        var intValue = (int) SelectedTool;
        // Wraps forward and requires ToolType values to run from 0 to n-1. With 4 tools, index 3
        // goes to 0.
        var newIntValue = (intValue + 1) % Enum.GetNames(typeof(ToolType)).Length;
        GetSelectedToolControl().onExit();
        SelectedTool = (ToolType) newIntValue;
        GetSelectedToolControl().OnEnter();
    }

    public void ChangeReverse() {
        Debug.Log("change reverse");
        var intValue = (int) SelectedTool;
        // Adding n before subtracting keeps the operand non-negative, since C# % keeps the sign of
        // the dividend. With 4 tools, index 0 gives (0+4-1)%4 = 3.
        var newIntValue = (intValue + Enum.GetNames(typeof(ToolType)).Length - 1) % Enum.GetNames(typeof(ToolType)).Length;
        GetSelectedToolControl().onExit();
        SelectedTool = (ToolType) newIntValue;
        GetSelectedToolControl().OnEnter();
    }

    /// <summary>
    /// Switches directly; picking the current tool still runs its onExit and then its OnEnter.
    /// </summary>
    public void Change(ToolType newType) {
        GetSelectedToolControl().onExit();
        SelectedTool = newType;
        GetSelectedToolControl().OnEnter();
    }

    public void SetupEngineClicked() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            var engine = hit.collider.GetComponent<Engine>();
            if (engine) {
                EngineSetupPopup.ShowPopup(engine);
            }
        }
    }

    public void SetupJetEngineClicked() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, Consts.RayLength, PreviewLayerMask)) {
            var jetEngine = hit.collider.GetComponent<JetEngine>();
            if (jetEngine) {
                JetEngineSetupPopup.ShowPopup(jetEngine);
            }
        }
    }
}
