/*
 * Logs, then handles, the in-game share and rate buttons: share captures an image, rate opens this
 * app's market page.
 */
using UnityEngine;

public class SocialButtons : MonoBehaviour
{
	public CaptureAndShareImage CaptureAndShareImage;

	public void OnShareClicked()
	{
		Analytics.LogEvent("share clicked from game");
		CaptureAndShareImage.Shoot();
	}

	public void OnRateClicked()
	{
		Analytics.LogEvent("rate clicked from game");
		Application.OpenURL("market://details?id=" + Application.identifier);
	}
}
