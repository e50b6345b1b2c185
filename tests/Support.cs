using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Shared set-up: a fresh device with its own saved data, the server stand-in, console capture.</summary>
public static class Support
{
    private static GameServer.Server server;
    public static StringWriter log;

    public static GameServer.Server Server
    {
        get { return server ?? (server = new GameServer.Server()); }
    }

    public static void NewDevice(string serverUrl = null)
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        Application.identifier = Scenes.BuildIdentifier;
        SystemInfo.deviceUniqueIdentifier = Guid.NewGuid().ToString();
        HTTPControllerScript.baseUrl = serverUrl ?? Server.Url;
        Capture();
    }

    public static void Capture()
    {
        log = new StringWriter();
        Console.SetOut(log);
    }

    /// <summary>The game scene as Play builds it, its first frame run.</summary>
    public static void StartGame()
    {
        Scenes.Game();
        Engine.Frame();
    }

    /// <summary>Starts a run and lets the splash and the start delay pass.</summary>
    public static void PlayRun()
    {
        StartGame();
        Engine.Run(7);
        Tap("Play");
        Engine.Run(0.3f);
    }

    public static void Tap(string name)
    {
        Assert.True(Host.Execute("tap " + name), "no active button " + name);
    }

    public static GameObject Find(string name)
    {
        return Engine.All().First(g => g.name == name);
    }

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }
}
