// Stands in for the ad network: no ad is fetched or shown; a shown interstitial prints a line.
using System;

public static class AdNetwork {
    public static void ShowInterstitial() {
        Console.WriteLine("ad: interstitial shown");
    }
}
