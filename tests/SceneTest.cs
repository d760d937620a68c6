/*
 * Base class for the scene tests. It starts each test from a cleared Host and store, drops the
 * purchasing singleton and sends console output into a buffer. Tests read that buffer through Log
 * and its counters. Test parallelisation is turned off because the console, Host and the proxy are
 * shared by the whole run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Controller;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a clean scene, nothing bought, and the log captured. The web ad server
/// stand-in is the HTTP proxy of the whole run, so no test reaches the address in Constants.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    static SceneTest()
    {
        // Runs once per run, so a single local server serves every test.
        HttpClient.DefaultProxy = new WebProxy(new WebAdServer(Constants.WEB_BASED_SERVER_SLOT_ID, "served banner").Address);
    }

    protected SceneTest()
    {
        Host.Clear();
        AppStore.Reset();
        // Clearing the purchasing singleton makes the next start scene initialise purchasing
        // again.
        typeof(Purchasing.UnityPluginsPurchase).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected int Count(string text)
    {
        return Log.Split('\n').Count(line => line.Contains(text));
    }

    protected int BannersShown()
    {
        // Counts every line with "banner" and " shown", for example "Web banner shown: served
        // banner", so hidden or destroyed lines are not counted.
        return Log.Split('\n').Count(line => line.Contains("banner") && line.Contains(" shown"));
    }

    protected static GameObject LoadStartScene()
    {
        GameObject root = Program.StartScene();
        Host.Load(root);
        return root;
    }

    protected static void Push(NavigationController.GAME_CONTROLLERS screen)
    {
        NavigationController.PushViewController(screen);
    }

    protected static string[] Screens(GameObject root)
    {
        return Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).gameObject.name).ToArray();
    }

    protected static void Run(float seconds)
    {
        // Steps at 60 frames per second, so Run(29.9f) is 1794 frames.
        for (int frame = 0; frame < seconds * 60; frame++)
            Host.Step(1f / 60f);
    }
}
