using System.IO;
using UnityEngine;

/// <summary>
/// Saves a screenshot under the app's data folder and hands it to the share sheet.
/// </summary>
public class CaptureAndShareImage : MonoBehaviour {
    public string FileName = "screenshot.png";

    public void Shoot() {
        string path = Path.Combine(Application.persistentDataPath, FileName);
        ScreenCapture.CaptureScreenshot(path);
        ShareSheet.ShareFile(path);
    }
}
