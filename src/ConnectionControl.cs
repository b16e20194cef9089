using UnityEngine;

/// <summary>
/// The wiring tool: clicks select connections, and wire ends follow their parts while it is on.
/// </summary>
public class ConnectionControl : IControl {
    public ConnectionToolPreviewUpdater PreviewUpdater;

    public void OnEnter() {
        Connection.Active = true;
    }

    /// <summary>
    /// Drops a wire in progress and the hover, and hides the toggle-rotation button.
    /// </summary>
    public void onExit() {
        Connection.Active = false;
        PreviewUpdater.Showing = false;
        PreviewUpdater.LineRenderer.gameObject.SetActive(false);
        if (PreviewUpdater.ConnectionHover != null) {
            PreviewUpdater.ConnectionHover.Hover(false);
            PreviewUpdater.ConnectionHover = null;
        }
        PreviewUpdater.ToggleRotationButton.SetActive(false);
    }

    public void OnFixedUpdate() {
        PreviewUpdater.FixedUpdate();
    }

    public void OnUse() {
        PreviewUpdater.Select();
    }
}
