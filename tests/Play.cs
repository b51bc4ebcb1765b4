using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one per process, as in a build: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scenes as the player builds them, each test with its own prefs.
public abstract class Play
{
    protected const int blue = 0, green = 1, red = 2;

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    // Sets prefs by their order in preflist, then loads the scene.
    protected static void Load(string scene, params (int index, int value)[] prefs)
    {
        foreach (var (index, value) in prefs)
            PlayerPrefs.SetInt(Scenes.preflist[index], value);
        SceneManager.LoadScene(scene);
        Host.Frame();
        Host.Frame();
    }

    protected static int Pref(int index) => PlayerPrefs.GetInt(Scenes.preflist[index]);

    protected static void Click(string name, float wait = 0.3f)
    {
        Assert.Null(Host.Press(name));
        Host.Release();
        Host.Run(wait);
    }

    // A part of the snake at a cell, as the prefab makes it; Start runs at the next frame.
    protected static SnakePart Part(int colorid, float x, float y, SnakePart.SpriteType type = SnakePart.SpriteType.Common, int subcolorid = 0)
    {
        var rc = new Vector2(x, y);
        var part = UnityEngine.Object.Instantiate(GC.sc.snakeprefab, GC.sc.PosMath(rc), Quaternion.identity).GetComponent<SnakePart>();
        part.colorid = colorid;
        part.subcolorid = subcolorid;
        part.defaulttype = type;
        part.RC = rc;
        GC.sc.myparts.Add(part);
        return part;
    }

    // The game scene in Ready, its snake emptied, so that a test lays out its own parts.
    protected static void Board()
    {
        Load("Scene001", (3, 0));
        GC.sc.myparts.Clear();
    }

    protected static TouchBar Bar(int col) => GC.gc.touchbar.transform.children[col].GetComponent<TouchBar>();

    protected static int ColorOf(TouchBar bar) => Array.IndexOf(GC.gc.colorlist, bar.colorboard.color);
}
