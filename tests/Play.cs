using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays example/'s scene with its own persistentDataPath and fails on any exception
/// that the scripts printed.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();
    readonly string folder = Path.Combine(Path.GetTempPath(), "dig-tests-" + Guid.NewGuid());

    protected Play()
    {
        Application.persistentDataPath = folder;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Console.SetOut(output);
        Start();
    }

    /// <summary>
    /// Starts the game, as the start command does.
    /// </summary>
    protected void Start()
    {
        UnityEngine.Random.InitState(3);
        Scene.Build();
        Scene.Frames(1);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Scene.Run(line);
        }
    }

    protected static T Of<T>() where T : MonoBehaviour => MonoSingleton<T>.Instance;

    protected static string Label(string name) => Scene.Named(name).GetComponent<TMPro.TextMeshProUGUI>().text;

    /// <summary>
    /// The start button, then the walk and the climb.
    /// </summary>
    protected static void Launch()
    {
        Run("click start", "wait 6");
    }

    /// <summary>
    /// Puts an item on the cell at that offset from the rocket (by default the one that a right tap
    /// digs into), as TerrainObject places them.
    /// </summary>
    protected static GameObject Ahead(string item, float dx = 106, float dy = 106)
    {
        Vector3 target = Of<Player>().transform.position + new Vector3(dx, dy);
        Transform cell = Under("TerrainALL").Where(g => g.tag == Tag.Floor && g.activeInHierarchy)
            .Select(g => g.transform).First(c => Vector3.Distance(c.position, target) < 30);
        GameObject go = Of<ObjectPool>().Spawn(item, cell.parent);
        go.transform.localPosition = cell.localPosition;
        return go;
    }

    /// <summary>
    /// Hides every item on the terrain, as if picked.
    /// </summary>
    protected static void Clear()
    {
        foreach (GameObject picked in Under("TerrainALL").Where(g => g.GetComponent<ReusableObject>() is not null and not TerrainObject))
        {
            picked.SetActive(false);
        }
    }

    /// <summary>
    /// Every object below the named one.
    /// </summary>
    protected static IEnumerable<GameObject> Under(string name)
    {
        Stack<Transform> open = new Stack<Transform>(new[] { Scene.Named(name).transform });
        while (open.Count > 0)
        {
            Transform t = open.Pop();
            for (int i = 0; i < t.childCount; i++)
            {
                open.Push(t.GetChild(i));
                yield return t.GetChild(i).gameObject;
            }
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        string log = output.ToString();
        Assert.True(Host.Errors == 0, log.Substring(Math.Max(0, log.Length - 4000)));
    }
}
