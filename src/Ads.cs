using UnityEngine;

/// <summary>
/// Shows an interstitial at most once in Consts.AdsMinDelay seconds of game time.
/// </summary>
public static class Ads {
    private static float _lastShowTime = -Consts.AdsMinDelay;

    public static void ShowInterstitial() {
        if (Time.time < _lastShowTime + Consts.AdsMinDelay) {
            return;
        }
        _lastShowTime = Time.time;
        AdNetwork.ShowInterstitial();
    }
}
