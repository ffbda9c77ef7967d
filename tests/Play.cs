// Drives the start's own scenes through the stand-in's player loop, as the start does.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>
    /// Registers the scenes, seeds UnityEngine.Random with 7 so its draws repeat from run to run,
    /// and then starts the named scene; every test calls this before any other helper.
    /// </summary>
    public static void Begin(string scene)
    {
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        EnginePlayer.Begin(scene);
    }

    /// <summary>
    /// Holds every named input for the whole span and releases them all afterwards, so Run(1, "K")
    /// taps K for one frame and Run(2) with no inputs only advances two frames.
    /// </summary>
    public static void Run(int frames, params string[] inputs)
    {
        foreach (string input in inputs) Inputs.Hold(input);
        EnginePlayer.Step(frames);
        EnginePlayer.Release();
    }

    /// <summary>
    /// Tests done before each step and stops at most frames, then fails with the frame reached; if
    /// done is already true, no frame runs.
    /// </summary>
    public static void RunUntil(Func<bool> done, int most = 3000)
    {
        for (int i = 0; i < most && !done(); i++) EnginePlayer.Step();
        Assert.True(done(), "not reached by frame " + EnginePlayer.frame);
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Obj(string name) => GameObject.Find(name);
    public static Text Label(string name) => GameObject.Find(name).GetComponent<Text>();
    /// <summary>
    /// Parses the label text as it reads now, so a label that isn't a whole number throws.
    /// </summary>
    public static int Gold(bool cold) => int.Parse(Label(cold ? "Cold Gold" : "Warm Gold").text);
    public static int Code(int x, int y) => MapController.instance.VerboseMap()[x, y];
    public static HPManager HP(int x, int y) => MapController.instance.ObjectMap()[x, y].GetComponent<HPManager>();
    public static Vector3 Hero(bool cold) => GameObject.Find(cold ? "Cold Hero" : "Warm Hero").transform.position;
    /// <summary>
    /// Unlike Obj, this counts every active match among the player's objects, so duplicates show
    /// up.
    /// </summary>
    public static int Count(string name) => EnginePlayer.objects.FindAll(g => g.name == name && g.activeInHierarchy).Count;

    // Walks each hero to a cell, x first, 15 frames a cell.
    public static void Walk(int coldX, int coldY, int warmX, int warmY)
    {
        // Offsets are taken from the rounded positions; a zero offset runs zero frames, and each
        // hero moves in its own Run, so the two never move together.
        int cx = coldX - Mathf.RoundToInt(Hero(true).x), wx = warmX - Mathf.RoundToInt(Hero(false).x);
        Run(15 * Mathf.Abs(cx), cx > 0 ? "RightArrow" : "LeftArrow");
        Run(15 * Mathf.Abs(wx), wx > 0 ? "D" : "A");
        // The y offsets are read after the x moves, so they start from the cells those moves
        // reached.
        int cy = coldY - Mathf.RoundToInt(Hero(true).y), wy = warmY - Mathf.RoundToInt(Hero(false).y);
        Run(15 * Mathf.Abs(cy), cy > 0 ? "UpArrow" : "DownArrow");
        Run(15 * Mathf.Abs(wy), wy > 0 ? "W" : "S");
    }
}
