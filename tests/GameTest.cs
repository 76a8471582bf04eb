using System;
using System.IO;
using PelbeVik;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example host afresh, saving to a new folder, with the console captured.
/// xunit waits for an async void method that a test calls, so such a test ends with a frame run.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Log);
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pelbevik-test-" + Guid.NewGuid());
        GameSystem.Instance.Reset();
        GameSystem.Instance.isReady = false;
        Host.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Execute(command, TextWriter.Null);
    }

    protected static string Show()
    {
        var output = new StringWriter();
        Host.Execute("show", output);
        return output.ToString();
    }

    /// <summary>Taps the title and waits until HOME is open and READY has gone.</summary>
    protected static void StartRound() => Run("click", "wait 3");
}
