using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own persistentDataPath, fresh static state and the example's scene.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory("game").FullName;
    protected readonly StringWriter output = new StringWriter();
    protected readonly StringWriter errors = new StringWriter();
    private readonly TextWriter stdout = Console.Out;
    private readonly TextWriter stderr = Console.Error;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Console.SetOut(output);
        Console.SetError(errors);
        Restart();
    }

    /// <summary>
    /// A new start of the game: what is static is reset, the save file stays.
    /// </summary>
    protected static void Restart()
    {
        EventManager.DelEventAll();
        PlayerData.whiteCoin = 500;
        PlayerData.homeName = null;
        GameDataManager.NpcList.Clear();
        Scene.Clear();
        GameScene.Build();
        Scene.Step();
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        Directory.Delete(dataPath, true);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.Equal("", Commands.Run(line));
    }

    /// <summary>
    /// The n-th object of that name in scene order, inactive ones included.
    /// </summary>
    protected static GameObject Find(string name, int n = 0)
    {
        return Scene.Objects().Where(o => o.name == name).ElementAt(n);
    }

    protected static bool Shown(string name, int n = 0) => Find(name, n).activeSelf;

    protected static string TextOf(string name, int n = 0) => Find(name, n).GetComponent<Text>().text;

    /// <summary>
    /// Shop entries in scene order: 0 石凳 (outdoor), 1 药柜, 2 书桌.
    /// </summary>
    protected static ItemData Entry(int n) => Find("ItemEntry(Clone)", n).GetComponent<ItemData>();

    /// <summary>
    /// Buys and places the entry's item through the shop; buy higher entries first, as a bought
    /// entry's BuyButton hides and the active ones after it move down.
    /// </summary>
    protected static void BuyAndPlace(int entry)
    {
        Run("click RenovationButton", "click BuyButton " + entry, "click ItemEntry(Clone) " + entry, "click PlaceButton", "click CloseButton", "click BackButton");
    }

    protected TestData Saved() => JsonUtility.FromJson<TestData>(File.ReadAllText(System.IO.Path.Combine(dataPath, "GameData.json")));

    /// <summary>
    /// Whether NPC1's path from below the stone bench to above it crosses the bench's box.
    /// </summary>
    protected static bool PathCrossesBench()
    {
        List<Vector3> path = null;
        Find("NPC1").GetComponent<Seeker>().StartPath(new Vector3(0, -5, 0), new Vector3(0, -1, 0), p => path = p.vectorPath);
        Assert.NotEmpty(path);
        return path.Any(InBench);
    }

    protected static bool InBench(Vector3 p) => Math.Abs(p.x) < 1 && Math.Abs(p.y + 3) < 0.5f;
}
