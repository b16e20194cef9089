/*
 * Runs once at Start, after the scene objects hold their references, and builds the plain tool
 * objects from them. Each IControl gets its preview, its template and a preview updater that looks
 * from the player's transform. One ItemsConnector and one CamerasManager are created and handed to
 * every component that takes them, so those components share the same instances. The panels' Init
 * calls come last, after all tools are registered.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start: creates the plain classes that the scene cannot hold, hands them to the
/// scene's objects, registers every tool and fills the panels.
/// </summary>
public class GameController : MonoBehaviour {
    public BuildController BuildController;
    public CarController CarController;
    /// <summary>
    /// PreviewLayerMask goes to every placement updater, and ConnectionLayerMask to the wiring
    /// updater.
    /// </summary>
    public LayerMask PreviewLayerMask;
    public LayerMask ConnectionLayerMask;
    /// <summary>
    /// Given as a template to the ItemsConnector and the wiring updater, and also copied once for
    /// the wiring tool's own line.
    /// </summary>
    public GameObject LinePrefab;

    public GameObject CharacterUI;
    public GameObject CarUI;
    public GameObject CarCamera;
    public Transform CarCameraTarget;

    /// <summary>
    /// Each preview goes to both its control and its updater, while each template goes only to the
    /// control.
    /// </summary>
    public GameObject BlockPreview;
    public GameObject BlockPrefab;
    public GameObject BearingPreview;
    public GameObject BearingPrefab;
    public GameObject WheelPreview;
    public GameObject WheelPrefab;
    public GameObject EnginePreview;
    public GameObject EnginePrefab;
    public GameObject DriverSeatPreview;
    public GameObject DriverSeatPrefab;
    public GameObject JetEnginePreview;
    public GameObject JetEnginePrefab;
    public GameObject ToggleRotationButton;

    public InventoryPopup InventoryPopup;
    public QuickAccessPanel QuickAccessPanel;
    public QuickAccessInventoryPanel QuickAccessInventoryPanel;

    void Start() {
        // The same ItemsConnector instance goes to BuildController here and to the wiring updater
        // below.
        ItemsConnector itemsConnector = new ItemsConnector { LinePrefab = LinePrefab };
        BuildController.ItemsConnector = itemsConnector;

        // One CamerasManager holds both the character's and the car's objects and is shared by
        // BuildController and CarController.
        CamerasManager camerasManager = new CamerasManager {
            CharacterController = BuildController.gameObject,
            CharacterUI = CharacterUI,
            CarCameraTarget = CarCameraTarget,
            CarCamera = CarCamera,
            CarUI = CarUI,
            CarController = CarController.gameObject
        };
        BuildController.CamerasManager = camerasManager;
        CarController.CamerasManager = camerasManager;

        // The player's eye is BuildController's own transform.
        Transform eye = BuildController.transform;
        // The Nothing tool type also gets a control, a NothingControl, so it is registered like
        // the other tools.
        BuildController.SetupTool(ToolType.Nothing, new NothingControl());
        BuildController.SetupTool(ToolType.Block, new BlockControl {
            Preview = BlockPreview, Prefab = BlockPrefab, AudioSource = BuildController.AudioSource,
            PreviewUpdater = new BlockPreviewUpdater { PointOfViewTransform = eye, Preview = BlockPreview, PreviewLayerMask = PreviewLayerMask }
        });
        BuildController.SetupTool(ToolType.Bearing, new BearingControl {
            Preview = BearingPreview, Prefab = BearingPrefab,
            PreviewUpdater = new BearingPreviewUpdater { PointOfViewTransform = eye, Preview = BearingPreview, PreviewLayerMask = PreviewLayerMask }
        });
        BuildController.SetupTool(ToolType.Wheel, new WheelControl {
            Preview = WheelPreview, Prefab = WheelPrefab,
            PreviewUpdater = new WheelPreviewUpdater { PointOfViewTransform = eye, Preview = WheelPreview, PreviewLayerMask = PreviewLayerMask }
        });
        // The engine, seat and jet engine share the MultiblockControl class and differ only in
        // preview and template.
        BuildController.SetupTool(ToolType.Engine, MakeMultiblockControl(EnginePreview, EnginePrefab, eye));
        BuildController.SetupTool(ToolType.DriverSeat, MakeMultiblockControl(DriverSeatPreview, DriverSeatPrefab, eye));
        BuildController.SetupTool(ToolType.JetEngine, MakeMultiblockControl(JetEnginePreview, JetEnginePrefab, eye));

        // This private copy of the line template starts hidden, and the wiring tool's exit hides
        // it again.
        GameObject line = Instantiate(LinePrefab);
        line.SetActive(false);
        ConnectionToolPreviewUpdater connectionUpdater = new ConnectionToolPreviewUpdater {
            LineRenderer = line.GetComponent<LineRenderer>(), PointOfViewTransform = eye, PreviewLayerMask = ConnectionLayerMask,
            LinePrefab = LinePrefab, ItemsConnector = itemsConnector, ToggleRotationButton = ToggleRotationButton
        };
        BuildController.SetupTool(ToolType.Connection, new ConnectionControl { PreviewUpdater = connectionUpdater });
        // A scene cannot point a button at a plain class, so the listener is added here.
        ToggleRotationButton.GetComponent<Button>().onClick.AddListener(connectionUpdater.ToggleRotation);

        // The panels are filled only after every tool above has been registered.
        InventoryPopup.Init();
        QuickAccessPanel.Init();
        QuickAccessInventoryPanel.Init();
    }

    private MultiblockControl MakeMultiblockControl(GameObject preview, GameObject prefab, Transform eye) {
        return new MultiblockControl {
            Preview = preview, Prefab = prefab,
            PreviewUpdater = new MultiBlockPreviewUpdater { PointOfViewTransform = eye, Preview = preview, PreviewLayerMask = PreviewLayerMask }
        };
    }
}
