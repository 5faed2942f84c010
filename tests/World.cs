using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the start's scenes on fresh PlayerPrefs and runs the frame loop, as the start does.
static class World
{
    public static void Load(int scene, float seconds = 1)
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Commands.Wait(seconds);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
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
