using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and PlayerPrefs are static: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and empty PlayerPrefs, with the example's scenes registered.
/// </summary>
public abstract class GameTest
{
    protected GameTest() {
        Engine.Reset();
        Scenes.rankingUrl = null;
        Scenes.Register();
    }

    /// <summary>Loads the scene and runs two frames, so that its objects and the first falling box have started.</summary>
    protected static void Load(string sceneName) {
        SceneManager.LoadScene(sceneName);
        Frames(2);
    }

    protected static void Frames(int count, float seconds = 0.1f) {
        for (int i = 0; i < count; i++) {
            Engine.RunFrame(seconds);
        }
    }

    /// <summary>A component of the named object, active or not.</summary>
    protected static T Find<T>(string name) {
        return GameObject.all.First(o => o.name == name).GetComponent<T>();
    }

    protected static GameObject FallingBox() {
        return GameObject.FindGameObjectsWithTag("box").Last();
    }

    protected static string Output(Action action) {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
