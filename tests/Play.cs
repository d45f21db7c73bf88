using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with the given saved preferences, and runs host commands.</summary>
public abstract class Play : IDisposable
{
    readonly string prefsFile = Path.GetTempFileName();

    protected void Start(string prefsJson = "{}")
    {
        File.WriteAllText(prefsFile, prefsJson);
        Host.Start(prefsFile);
    }

    protected string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
            output += Host.Do(command);
        return output;
    }

    protected static T MainScripts<T>() => GameObject.FindGameObjectWithTag("MainScripts").GetComponent<T>();

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>Runs single frames until the named scene is active, failing after ten seconds of them.</summary>
    protected void StepUntil(string scene)
    {
        for (int frame = 0; Scene != scene && frame < 300; frame++)
            Do("wait 0");
        Assert.Equal(scene, Scene);
    }

    /// <summary>Every test ends with no exception thrown by the game's scripts.</summary>
    public void Dispose()
    {
        File.Delete(prefsFile);
        Assert.Empty(Engine.Errors);
    }
}
