using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the start's scenes on fresh PlayerPrefs and runs the frame loop, as the start does.
static class World
{
    public static void Load(int scene, float seconds = 1, int coins = 0)
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
        PlayerPrefs.DeleteAll();
        if (coins > 0) PlayerPrefs.SetInt("Coins", coins);
        // Statics a test may leave behind.
        Application.platform = RuntimePlatform.Android;
        EndGameAdMobManager.removed = false;
        SoundManagerScript.SetVolume(1);
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Commands.Wait(seconds);
    }

    // Scene 0 with the game started by a tap.
    public static GameScript Play()
    {
        Load(0);
        Run("click SwipeArea");
        return Get<GameScript>("Hand");
    }

    // Runs the start in a process of its own, a first start on fresh PlayerPrefs, and returns what it printed.
    public static string Start(params string[] lines)
    {
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"));
        var info = new ProcessStartInfo("dotnet", typeof(Commands).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using (var start = Process.Start(info))
        {
            start.StandardInput.WriteLine(string.Join("\n", lines));
            start.StandardInput.Close();
            string output = start.StandardOutput.ReadToEnd();
            start.WaitForExit();
            return output;
        }
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    // Runs frames until the condition holds, at most the given seconds.
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        for (float t = 0; !done(); t += Commands.Step)
        {
            if (t > seconds) return false;
            PlayerLoop.Frame(Commands.Step);
        }
        return true;
    }

    // What the scripts print while the action runs.
    public static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    // A walker of the scene's wave placed at (x, y), standing or walking down, with no drop.
    public static Zombie Zombie(float x, float y, bool walk = false)
    {
        var wave = UnityEngine.Object.FindObjectsOfType<ZombieWave>()[0];
        var z = UnityEngine.Object.Instantiate(wave.objects[0].gameObject).GetComponent<Zombie>();
        z.transform.position = new Vector3(x, y);
        z.spawner = wave;
        z.direction = walk ? Vector3.down : Vector3.zero;
        z.dropChance = 0;
        return z;
    }

    // The next game over may show an interstitial: the minute since the last one has passed.
    public static void AdsDue()
    {
        typeof(EndGameAdMobManager).GetField("lastShowTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.Now.AddMinutes(-2));
        Timer.timer = 61;
    }

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
    {
        Assert.True((expected - actual).magnitude <= within, "expected " + expected + " but was " + actual);
    }

    public static GameObject Find(string path)
    {
        GameObject found = Commands.Find(path);
        Assert.True(found != null, "no active object at " + path);
        return found;
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }
}
