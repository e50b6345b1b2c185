using TMPro.Examples;
using UnityEngine;

/// <summary>
/// Builds each scene in code as the editor would have saved it: its objects, components, fields
/// and button targets.
/// </summary>
public static partial class Scenes
{
    public static void LorroZa()
    {
        Engine.BeginLoad();
        Host.status = null;
        new GameObject("LorroZaExample").AddComponent<LorroZaExample>();
        Engine.EndLoad();
    }

    public static void Benchmark(int spawnType)
    {
        Engine.BeginLoad();
        Host.status = null;
        Benchmark03 benchmark = new GameObject("Benchmark03").AddComponent<Benchmark03>();
        benchmark.SpawnType = spawnType;
        benchmark.TheFont = new Font { name = "Blank" };
        Engine.EndLoad();
    }
}
