using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does, in-process, on a fresh save folder; each command's print is returned.
/// </summary>
public abstract class Player : IDisposable
{
    protected readonly string SaveFolder = Directory.CreateTempSubdirectory("game-test-").FullName;

    protected Player()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", SaveFolder);
        Restart();
    }

    protected string Restart()
    {
        var output = new StringWriter();
        HeadlessPlayer.Reset();
        // A new start is a new process: the game's event hub keeps no listener of the old objects.
        Reg.EventDispatcher.RemoveAllEventListeners();
        HeadlessPlayer.Output = output;
        HeadlessPlayer.Start("Launch");
        return output.ToString();
    }

    protected string Run(params string[] commands)
    {
        var output = new StringWriter();
        HeadlessPlayer.Output = output;
        foreach (var command in commands)
        {
            HeadlessPlayer.Execute(command);
        }
        return output.ToString();
    }

    public void Dispose()
    {
        HeadlessPlayer.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
