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

    protected static T[] All<T>(string name) where T : Component {
        return Object.FindObjectsOfType<T>(true).Where(c => c.name == name).ToArray();
    }

    protected static T One<T>(string name) where T : Component {
        return Assert.Single(All<T>(name));
    }
}
