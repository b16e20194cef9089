using System;

/// <summary>
/// Starts the game: builds the scene, runs its first frame, then a frame or more for each typed
/// command read from standard input, until the input ends.
/// </summary>
public static class Program {
    public static void Main() {
        DemoScene.Build();
        UnityEngine.PlayerLoop.RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null) {
            Commands.Run(line);
        }
    }
}
