using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene, starts it, and plays typed commands, returning what they printed.
/// </summary>
public abstract class GameTest {
    protected readonly GameController Game;

    protected GameTest() {
        Game = DemoScene.Build();
        Play("wait 1");
    }

    protected BuildController Build {
        get { return Game.BuildController; }
    }

    protected static string Play(params string[] lines) {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            foreach (string line in lines) {
                Commands.Run(line);
            }
        }
        finally {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", output.ToString());
        return output.ToString();
    }

    /// <summary>
    /// Picks the tool, looks straight down at X Z (or along the given direction) and presses Place.
    /// </summary>
    protected string Place(ToolType tool, string look) {
        Build.Change(tool);
        return Play("look " + look, "key E");
    }

    protected static string Down(float x, float z) {
        return FormattableString.Invariant($"{x} 3 {z} 0 -1 0");
    }

    /// <summary>
    /// A block at (0.25, 0.25, 0.25) with a bearing and a jointed wheel on its left face and on its
    /// back face, and an engine, a driver seat and a jet engine on the ground, facing +z.
    /// </summary>
    protected void BuildRig() {
        Place(ToolType.Block, Down(0.1f, 0.1f));
        Place(ToolType.Bearing, "-2 0.25 0.3 1 0 0");
        Place(ToolType.Wheel, "-2 0.25 0.3 1 0 0");
        Place(ToolType.Engine, "2.1 2 -1.9 0 -1 1");
        Place(ToolType.DriverSeat, "-2.1 2 -1.9 0 -1 1");
        Place(ToolType.JetEngine, "4.1 2 -1.9 0 -1 1");
        Place(ToolType.Bearing, "0.3 0.25 -2 0 0 1");
        Place(ToolType.Wheel, "0.3 0.25 -2 0 0 1");
    }

    protected const string EnginePoint = "2.25 3 0.5 0 -1 0";
    protected const string SeatPoint = "-2.25 3 0.25 0 -1 0";
    protected const string BearingPoint = "-0.15 3 0.25 0 -1 0";
    protected const string JetPoint = "4.25 3 0.5 0 -1 0";
    protected const string BackBearingPoint = "0.25 3 -0.15 0 -1 0";

    protected string Wire(string from, string to) {
        Build.Change(ToolType.Connection);
        return Play("look " + from, "key E", "look " + to, "key E");
    }

    protected static T[] All<T>(string name) where T : Component {
        return Object.FindObjectsOfType<T>(true).Where(c => c.name == name).ToArray();
    }

    protected static T One<T>(string name) where T : Component {
        return Assert.Single(All<T>(name));
    }
}
