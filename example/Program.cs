/*
 * Prints the commands, seeds Random when the first argument is an integer, loads scene 0 and runs
 * input lines until end of input or quit.
 */
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("commands: wait S | drag X1 Y1 X2 Y2 | click PATH | key NAME | scene N | show [PATH] | quit");
        // An optional seed makes a session repeatable.
        if (args.Length > 0 && int.TryParse(args[0], out int seed)) UnityEngine.Random.InitState(seed);
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Execute(line)) { }
    }
}
