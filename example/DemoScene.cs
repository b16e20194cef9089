/*
 * Assembles the demo world in code, in the shape GameController and the build tools expect. Build
 * names the custom layers and creates the ground, the controller, the player and the car objects.
 * BuildPrefabs then makes the part templates and previews, and BuildUI makes the inventory,
 * buttons, panels and popups, storing each one in the fields that read it. Build must run first,
 * because later lookups by layer name depend on the names it sets. Make and Box are the shared
 * helpers: one creates a parented object, the other gives it a box collider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene "Demo 1" in code as the Unity scene would hold it. Blank
/// placeholders stand for art.
/// </summary>
public static class DemoScene {
    /// <summary>
    /// Collider size of one grid cell; multi-cell parts lay their cells out on a 0.5 step to match.
    /// </summary>
    private static readonly Vector3 Cube = new Vector3(0.5f, 0.5f, 0.5f);

    public static GameController Build() {
        PlayerLoop.Clear();
        // Layer names are set before any GetMask or NameToLayer call below, since those look
        // layers up by these names; layers 8 to 10 hold bearing disks, previews and connection
        // points.
        LayerMask.LayerNames[8] = "Bearing";
        LayerMask.LayerNames[9] = "Preview";
        LayerMask.LayerNames[10] = "Connection";
        Debug.Log("scene: " + Consts.GameLevelName);

        GameObject ground = Make("Ground", null, Vector3.zero);
        // The ground is its own root: the Terrain tag, a Root and a TerrainRootProxy pointing back
        // at itself let BlockControl put grounded blocks under it when the target is not a block.
        ground.tag = "Terrain";
        ground.AddComponent<Root>();
        // Centered half a unit down with a height of 1, so its top face lies at y = 0 across a 100
        // by 100 area.
        Box(ground, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        ground.AddComponent<TerrainRootProxy>().Root = ground;

        GameController game = Make("GameController", null, Vector3.zero).AddComponent<GameController>();
        // The placement updaters receive Default as their mask and the wiring updater the
        // Connection layer, so previews on the Preview layer fall outside both.
        game.PreviewLayerMask = LayerMask.GetMask("Default");
        game.ConnectionLayerMask = LayerMask.GetMask("Connection");

        // The player stands 1.7 units up and 4 units back from the origin; its transform is the
        // eye that every tool looks from.
        GameObject player = Make("Player", null, new Vector3(0, 1.7f, -4));
        BuildController build = player.AddComponent<BuildController>();
        build.AudioSource = player.AddComponent<AudioSource>();
        build.PreviewLayerMask = LayerMask.GetMask("Default", "Bearing");
        game.BuildController = build;

        game.CarController = Make("CarController", null, Vector3.zero).AddComponent<CarController>();
        // The car objects start inactive; the CamerasManager made in GameController holds them
        // together with the character's objects.
        game.CarController.gameObject.SetActive(false);
        build.CarController = game.CarController;
        game.CarCamera = Make("CarCamera", null, Vector3.zero);
        game.CarCamera.SetActive(false);
        game.CarCameraTarget = Make("CarCameraTarget", null, Vector3.zero).transform;
        game.CarUI = Make("CarUI", null, Vector3.zero);
        game.CarUI.SetActive(false);

        BuildPrefabs(game);
        BuildUI(game, build);
        return game;
    }

    private static void BuildPrefabs(GameController game) {
        // The holder is inactive, so every template below it is inactive in the hierarchy and
        // takes no part in the running scene.
        Transform holder = Make("Prefabs", null, Vector3.zero).transform;
        holder.gameObject.SetActive(false);

        game.BlockPrefab = Make("Block", holder, Vector3.zero);
        Box(game.BlockPrefab, Vector3.zero, Cube);
        Block block = game.BlockPrefab.AddComponent<Block>();
        block.EffectPrefab = Make("Effect", holder, Vector3.zero);
        block.PlaceSound = new AudioClip { name = "place" };
        block.DeleteSound = new AudioClip { name = "delete" };

        // The bearing's collider and Bearing component sit on the Disk child, on the Bearing
        // layer, while RootObject points back at the template root so code holding the disk can
        // reach the whole part.
        game.BearingPrefab = Make("Bearing", holder, Vector3.zero);
        GameObject disk = Make("Disk", game.BearingPrefab.transform, Vector3.zero);
        disk.layer = LayerMask.NameToLayer("Bearing");
        Box(disk, Vector3.zero, new Vector3(0.4f, 0.4f, 0.1f));
        Bearing bearing = disk.AddComponent<Bearing>();
        bearing.RootObject = game.BearingPrefab;
        bearing.RotationIcon = Make("RotationIcon", disk.transform, Vector3.zero);
        bearing.RotationIcon.SetActive(false);
        // The connection point sits at z = 0.15, just past the disk's front face at z = 0.05 (half
        // its 0.1 depth).
        MakeConnection(game.BearingPrefab, disk, ToolType.Bearing, new Vector3(0, 0, 0.15f));

        game.WheelPrefab = Make("Wheel", holder, Vector3.zero);
        Box(game.WheelPrefab, Vector3.zero, Cube);
        game.WheelPrefab.AddComponent<Wheel>().RootObject = game.WheelPrefab;

        // The engine spans two cells with no blocked face, and its connection sits 0.35 up over
        // the boundary between the cells at z = 0.25.
        game.EnginePrefab = MakeMultiBlock("Engine", holder, 2, Vector3.zero);
        game.EnginePrefab.AddComponent<Engine>().MaxSpeed = 10;
        MakeConnection(game.EnginePrefab, game.EnginePrefab, ToolType.Engine, new Vector3(0, 0.35f, 0.25f));

        // The seat is a single cell with its top face blocked, and the connection made for it is
        // stored on the seat component.
        game.DriverSeatPrefab = MakeMultiBlock("DriverSeat", holder, 1, Vector3.up);
        game.DriverSeatPrefab.AddComponent<DriverSeat>().Connection =
            MakeConnection(game.DriverSeatPrefab, game.DriverSeatPrefab, ToolType.DriverSeat, new Vector3(0, 0.35f, 0));

        // The jet engine spans two cells, with the back face of its first cell blocked.
        game.JetEnginePrefab = MakeMultiBlock("JetEngine", holder, 2, Vector3.back);
        game.JetEnginePrefab.AddComponent<JetEngine>().MaxForce = 10;
        MakeConnection(game.JetEnginePrefab, game.JetEnginePrefab, ToolType.JetEngine, new Vector3(0, 0.35f, 0.25f));

        game.LinePrefab = Make("Line", holder, Vector3.zero);
        game.LinePrefab.AddComponent<LineRenderer>();

        // Each preview collider matches its part; the two-cell previews are centered at z = 0.25
        // and 1 long, covering the cells at z = 0 and 0.5, which together span -0.25 to 0.75.
        game.BlockPreview = MakePreview("BlockPreview", Vector3.zero, Cube);
        game.BearingPreview = MakePreview("BearingPreview", Vector3.zero, new Vector3(0.4f, 0.4f, 0.1f));
        game.WheelPreview = MakePreview("WheelPreview", Vector3.zero, Cube);
        game.EnginePreview = MakePreview("EnginePreview", new Vector3(0, 0, 0.25f), new Vector3(0.5f, 0.5f, 1));
        game.DriverSeatPreview = MakePreview("DriverSeatPreview", Vector3.zero, Cube);
        game.JetEnginePreview = MakePreview("JetEnginePreview", new Vector3(0, 0, 0.25f), new Vector3(0.5f, 0.5f, 1));
    }

    /// <summary>
    /// Blocks one per cell along z, none with a collider; the part's collider covers the first cell,
    /// which has the blocked face, and each other cell has a collider with a MultiBlockProxy on an
    /// object of its own.
    /// </summary>
    private static GameObject MakeMultiBlock(string name, Transform holder, int length, Vector3 blockedNormal) {
        GameObject part = Make(name, holder, Vector3.zero);
        Box(part, Vector3.zero, Cube);
        MultiBlock multiBlock = part.AddComponent<MultiBlock>();
        for (int i = 0; i < length; i++) {
            // Cell i sits at z = i * 0.5, so a length of 2 gives cells at 0 and 0.5.
            GameObject cell = Make("Block", part.transform, new Vector3(0, 0, i * 0.5f));
            multiBlock.Blocks.Add(cell.AddComponent<Block>());
            if (i > 0) {
                GameObject proxy = Make("Proxy", part.transform, new Vector3(0, 0, i * 0.5f));
                Box(proxy, Vector3.zero, Cube);
                proxy.AddComponent<MultiBlockProxy>().MultiBlock = multiBlock;
            }
        }
        // A zero normal means no blocked face, which is what the engine passes.
        if (blockedNormal != Vector3.zero) {
            multiBlock.Blocks[0].BlockedNormals.Add(blockedNormal);
        }
        return part;
    }

    /// <summary>
    /// mainObject is the object the connection belongs to: the disk for bearings, and the part root
    /// for multi-cell parts.
    /// </summary>
    private static Connection MakeConnection(GameObject part, GameObject mainObject, ToolType type, Vector3 position) {
        GameObject point = Make("Connection", part.transform, position);
        point.layer = LayerMask.NameToLayer("Connection");
        // The scale is set before DefaultScale is read, so DefaultScale records 0.15 on each axis,
        // and the unit box collider scales with it to a 0.15 cube.
        point.transform.localScale = Vector3.one * 0.15f;
        Box(point, Vector3.zero, Vector3.one);
        Connection connection = point.AddComponent<Connection>();
        connection.Type = type;
        connection.MainObject = mainObject;
        connection.DefaultScale = point.transform.localScale;
        return connection;
    }

    /// <summary>
    /// Previews are top-level, start hidden, and live on the Preview layer, which none of the masks
    /// set in Build include.
    /// </summary>
    private static GameObject MakePreview(string name, Vector3 center, Vector3 size) {
        GameObject preview = Make(name, null, Vector3.zero);
        preview.layer = LayerMask.NameToLayer("Preview");
        Box(preview, center, size);
        preview.AddComponent<Preview>();
        preview.SetActive(false);
        return preview;
    }

    private static void BuildUI(GameController game, BuildController build) {
        // The first color, white at 30 percent opacity, is for empty slots; the second, opaque
        // white, is for filled ones.
        var colors = new[] { new Color(1, 1, 1, 0.3f), new Color(1, 1, 1) };
        Inventory inventory = Make("Inventory", null, Vector3.zero).AddComponent<Inventory>();
        AddItem(inventory, "Block", "A cube to build the frame from.", ToolType.Block);
        AddItem(inventory, "Bearing", "Lets the part on this face turn when an engine or a seat drives it.", ToolType.Bearing);
        AddItem(inventory, "Wheel", "Rolls, fixed to a block face or turning on a bearing.", ToolType.Wheel);
        AddItem(inventory, "Engine", "Turns the bearings wired to it.", ToolType.Engine);
        AddItem(inventory, "Driver seat", "Sit here to drive the engines, bearings and jets wired to it.", ToolType.DriverSeat);
        AddItem(inventory, "Jet engine", "Pushes the vehicle along its nose.", ToolType.JetEngine);
        AddItem(inventory, "Wiring tool", "Wires seats, engines, bearings and jet engines together.", ToolType.Connection);
        QuickAccess quickAccess = Make("QuickAccess", null, Vector3.zero).AddComponent<QuickAccess>();
        // Slot values are indices into Inventory.Items: Block, Bearing, Wheel and Engine fill
        // slots one to four, and the fifth holds -1, which is no index of that list.
        quickAccess.Items = new[] { 0, 1, 2, 3, -1 };

        game.CharacterUI = Make("CharacterUI", null, Vector3.zero);
        Transform ui = game.CharacterUI.transform;
        MakeButton("Place", ui, build.Place).gameObject.AddComponent<ButtonKeyboard>().KeyCode = KeyCode.E;
        MakeButton("Delete", ui, build.Delete).gameObject.AddComponent<ButtonKeyboard>().KeyCode = KeyCode.R;
        build.EngineSetupButton = MakeButton("EngineSetup", ui, build.SetupEngineClicked).gameObject;
        build.JetEngineSetupButton = MakeButton("JetEngineSetup", ui, build.SetupJetEngineClicked).gameObject;
        build.EnterVehicleButton = MakeButton("Enter", ui, build.EnterVehicleClicked).gameObject;
        // Created without a listener, because GameController.Start adds one once the wiring
        // updater exists; it starts hidden.
        game.ToggleRotationButton = MakeButton("ToggleRotation", ui, null).gameObject;
        game.ToggleRotationButton.SetActive(false);
        SocialButtons social = Make("Social", ui, Vector3.zero).AddComponent<SocialButtons>();
        social.CaptureAndShareImage = social.gameObject.AddComponent<CaptureAndShareImage>();
        MakeButton("Share", ui, social.OnShareClicked);
        MakeButton("Rate", ui, social.OnRateClicked);

        QuickAccessPanel bar = Make("QuickAccessBar", ui, Vector3.zero).AddComponent<QuickAccessPanel>();
        bar.Inventory = inventory;
        bar.QuickAccess = quickAccess;
        bar.BuildController = build;
        bar.EmptyColor = colors[0];
        bar.ItemColor = colors[1];
        bar.Selection = Make("Selection", bar.transform, Vector3.zero).transform;
        // Each slot passes its own 0-based index to the bar's click handler.
        bar.Buttons = MakeSlots("Slot", bar.transform, i => bar.OnButtonClicked(i));

        EngineSetupPopup engineSetup = Make("EngineSetupPopup", null, Vector3.zero).AddComponent<EngineSetupPopup>();
        engineSetup.DarkBack = Make("DarkBack", null, Vector3.zero);
        engineSetup.Slider = MakeSlider("Speed", engineSetup.transform, engineSetup.OnSliderValueChanged);
        engineSetup.SpeedValueText = Make("SpeedValue", engineSetup.transform, Vector3.zero).AddComponent<Text>();
        MakeButton("Close", engineSetup.transform, engineSetup.Close);
        build.EngineSetupPopup = engineSetup;

        JetEngineSetupPopup jetSetup = Make("JetEngineSetupPopup", null, Vector3.zero).AddComponent<JetEngineSetupPopup>();
        jetSetup.DarkBack = Make("DarkBack", null, Vector3.zero);
        jetSetup.Slider = MakeSlider("Thrust", jetSetup.transform, jetSetup.OnSliderValueChanged);
        jetSetup.ThrustValueText = Make("ThrustValue", jetSetup.transform, Vector3.zero).AddComponent<Text>();
        MakeButton("Close", jetSetup.transform, jetSetup.Close);
        build.JetEngineSetupPopup = jetSetup;

        InventoryPopup popup = Make("InventoryPopup", null, Vector3.zero).AddComponent<InventoryPopup>();
        popup.DarkBack = Make("DarkBack", null, Vector3.zero);
        popup.Inventory = inventory;
        popup.QuickAccess = quickAccess;
        popup.EmptyColor = colors[0];
        popup.ItemColor = colors[1];
        // FirstButton is created under a Grid object, with no listener and with an Image added.
        popup.FirstButton = MakeButton("Item", Make("Grid", popup.transform, Vector3.zero).transform, null).gameObject;
        popup.FirstButton.AddComponent<Image>();
        popup.Selection = Make("Selection", popup.transform, Vector3.zero).transform;
        popup.ItemName = Make("ItemName", popup.transform, Vector3.zero).AddComponent<Text>();
        popup.ItemDescription = Make("ItemDescription", popup.transform, Vector3.zero).AddComponent<Text>();
        MakeButton("Add", popup.transform, popup.OnAddToQuickAccessClick);
        MakeButton("Close", popup.transform, popup.Close);
        MakeButton("Inventory", ui, popup.ShowPopup).gameObject.AddComponent<ButtonKeyboard>().KeyCode = KeyCode.I;
        QuickAccessInventoryPanel row = Make("QuickAccessRow", popup.transform, Vector3.zero).AddComponent<QuickAccessInventoryPanel>();
        row.Inventory = inventory;
        row.QuickAccess = quickAccess;
        row.EmptyColor = colors[0];
        row.ItemColor = colors[1];
        // The popup's row uses slots named Remove1 to Remove5, each passing its index to the
        // popup's removal handler.
        row.Buttons = MakeSlots("Remove", row.transform, i => popup.OnQuickAccessItemRemovedClicked(i));

        // The popups and their dark backs are hidden together, only after everything they
        // reference has been made and assigned.
        foreach (GameObject hidden in new[] { engineSetup.gameObject, engineSetup.DarkBack, jetSetup.gameObject, jetSetup.DarkBack, popup.gameObject, popup.DarkBack }) {
            hidden.SetActive(false);
        }
        // The bar and the row are handed to QuickAccess and GameController last;
        // GameController.Start calls Init on them and on InventoryPopup through these fields.
        quickAccess.QuickAccessPanel = bar;
        quickAccess.QuickAccessInventoryPanel = row;
        game.QuickAccessPanel = bar;
        game.QuickAccessInventoryPanel = row;
        game.InventoryPopup = popup;
    }

    private static void AddItem(Inventory inventory, string name, string description, ToolType type) {
        // Each item gets a blank sprite named after it as its icon, for example "blank Wheel".
        inventory.Items.Add(new ItemDescription {
            Name = name, Description = description, ItemType = type, Icon = new Sprite { name = "blank " + name }
        });
    }

    private static GameObject[] MakeSlots(string name, Transform parent, UnityAction<int> onClick) {
        var slots = new List<GameObject>();
        for (int i = 0; i < 5; i++) {
            // The loop variable is copied so each listener captures its own index; without the
            // copy, every listener would read the shared variable after the loop, when it is 5.
            int index = i;
            // Slot names are numbered from 1, such as Slot1 to Slot5, and these are the names the
            // click command matches.
            Button slot = MakeButton(name + (i + 1), parent, () => onClick(index));
            // Slots are spaced 100 apart and centered: i = 0 to 4 gives x = -200, -100, 0, 100,
            // 200.
            slot.transform.localPosition = new Vector3((i - 2) * 100, 0, 0);
            slot.gameObject.AddComponent<Image>();
            slots.Add(slot.gameObject);
        }
        return slots.ToArray();
    }

    private static Button MakeButton(string name, Transform parent, UnityAction onClick) {
        Button button = Make(name, parent, Vector3.zero).AddComponent<Button>();
        // A null listener leaves the button with none, for buttons that are wired elsewhere.
        if (onClick != null) {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Slider MakeSlider(string name, Transform parent, UnityAction onChanged) {
        Slider slider = Make(name, parent, Vector3.zero).AddComponent<Slider>();
        slider.minValue = 0;
        slider.maxValue = 30;
        // The slider's new value is discarded, and the handler is called with no argument.
        slider.onValueChanged.AddListener(value => onChanged());
        return slider;
    }

    private static GameObject Make(string name, Transform parent, Vector3 localPosition) {
        GameObject gameObject = new GameObject(name);
        // The parent is set before the local position, so the position is relative to the parent;
        // with no parent, it is the world position.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    private static void Box(GameObject gameObject, Vector3 center, Vector3 size) {
        // Center and size are in the object's local space, so a scaled object such as a connection
        // point scales its collider too.
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }
}
