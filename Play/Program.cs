using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene the arguments name (none: the game; "lorroza": the SDK's sample
/// screen; "benchmark N": Benchmark03 with spawn type N), then runs frames on typed commands.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "game";
        if (scene == "lorroza")
        {
            Scenes.LorroZa();
        }
        else if (scene == "benchmark")
        {
            Scenes.Benchmark(args.Length > 1 ? int.Parse(args[1]) : 0);
        }
        else
        {
            // The server stand-in, unless GAME_SERVER_URL points the game elsewhere.
            if (string.IsNullOrEmpty(HTTPControllerScript.baseUrl))
            {
                HTTPControllerScript.baseUrl = new GameServer.Server().Url;
            }
            Application.identifier = Environment.GetEnvironmentVariable("APP_IDENTIFIER") ?? Scenes.BuildIdentifier;
            Scenes.Game();
        }
        Engine.Frame();
        Console.WriteLine(Host.Screen());
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Host.Execute(line))
            {
                Console.WriteLine("? commands: wait SECONDS, tap NAME, type TEXT, drag X, swipe left|right");
            }
            Console.WriteLine(Host.Screen());
        }
        return 0;
    }
}
