// Shared test helper: loads one of the example's scenes on a fresh engine and drives it with the example's commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static StringWriter Output;

    // Loads a scene as the program does; the saved progress starts empty unless keepSave is set.
    public static void Load(string scene, bool keepSave = false)
    {
        Scenes.Register();
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "platformer-tests-prefs-" + Environment.ProcessId + ".txt");
        if (!keepSave) PlayerPrefs.DeleteAll();
        Console.SetOut(Output = new StringWriter());
        SceneManager.LoadScene(scene);
        Engine.Step(2);
    }

    // Runs the example's typed commands ("hold Vertical", "wait 2", "click Button Start", ...).
    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
    }

    // Puts the player at (x, y, z), then runs the command (a short wait unless another is given).
    public static void Put(float x, float y, float z, string then = "wait 0.1")
    {
        Get<Transform>("Player").position = new Vector3(x, y, z);
        Do(then);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static Collectables Save => Get<Collectables>("GlobalData");
    public static string Scene => SceneManager.GetActiveScene().name;
}
