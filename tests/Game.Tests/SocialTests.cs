/*
 * Checks sharing, rating and interstitial ads by reading the lines the game prints to the console
 * during Play, plus the screenshot written to disk.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest {
    /// <summary>
    /// This is the number of frames in AdsMinDelay at the current frame step, truncated to whole
    /// frames. It is computed once, when the class is first used.
    /// </summary>
    private static readonly string AdDelay = "wait " + (int) (Consts.AdsMinDelay / Time.deltaTime);

    [Fact]
    public void TheShareButtonSavesAScreenshotAndHandsItToTheShareSheet() {
        string path = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // Deleting any old file makes the byte check read the screenshot this click wrote.
        if (File.Exists(path)) {
            File.Delete(path);
        }
        string output = Play("click Share");
        Assert.Contains("analytics: share clicked from game", output);
        Assert.Contains("share: " + path, output);
        Assert.Equal(0x89, File.ReadAllBytes(path)[0]);
    }

    [Fact]
    public void TheRateButtonOpensTheStorePage() {
        string output = Play("click Rate");
        Assert.Contains("analytics: rate clicked from game", output);
        Assert.Contains("open url: market://details?id=" + Application.identifier, output);
    }

    [Fact]
    public void AnInterstitialShowsAtMostOnceInTheDelay() {
        Assert.Contains("ad: interstitial shown", Play(AdDelay, "click Inventory", "click Close"));
        BuildRig();
        Build.Change(ToolType.Nothing);
        // Entering the seat soon after the first ad shows nothing because the delay has not run
        // out. After another full delay, entering again shows an ad.
        Assert.DoesNotContain("ad:", Play("look " + Down(-2.2f, 0.3f), "click Enter", "key Q"));
        Assert.Contains("ad: interstitial shown", Play(AdDelay, "look " + Down(-2.2f, 0.3f), "click Enter"));
    }

    [Fact]
    public void TheDelayCountsGameTimeFromTheLastShownAd() {
        Play(AdDelay);
        Assert.Contains("ad:", Play("click Inventory"));
        // This stops ten frames short of the delay since the last ad. The ten frames waited later
        // cross it.
        Play("click Close", "wait " + (int) (Consts.AdsMinDelay / Time.deltaTime - 10));
        Assert.DoesNotContain("ad:", Play("click Inventory", "click Close"));
        Assert.Contains("ad:", Play("wait 10", "click Inventory"));
    }

    [Fact]
    public void EachLoggedEventReachesTheAnalyticsStandIn() {
        BuildRig();
        string output = Play("look " + Down(2.3f, 0.3f), "click EngineSetup", "key Q", "click Inventory", "wait 30",
            "click Item", "click Add", "click Remove5", "click Close") + Wire(SeatPoint, EnginePoint);
        foreach (string logged in new[] { "engine setup popup show", "engine setup close", "show inventory", "inventory item clicked",
                "add to quick access clicked", "added to quick access", "removed from quick access", "close inventory",
                "driver seat and engine connected" }) {
            // The trailing newline makes each event name end its line, so a longer event with the
            // same start would not match.
            Assert.Contains("analytics: " + logged + "\n", output);
        }
    }
}
