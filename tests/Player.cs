using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

    // Starts again with these saved prefs, e.g. "\"current_level\":5".
    protected void StartWith(string ints)
    {
        File.WriteAllText(Path.Combine(SaveFolder, "prefs.json"), "{\"ints\":{" + ints + "}}");
        Restart();
    }

    // Each shown object whose path holds name, with what it and the lines under it show.
    protected static List<string> Objects(string screen, string name)
    {
        var lines = screen.Split('\n');
        var result = new List<string>();
        for (int i = 0; i < lines.Length; i++)
        {
            int at = lines[i].IndexOf(name);
            if (at < 0) continue;
            int indent = lines[i].Length - lines[i].TrimStart().Length;
            var block = lines[i].Substring(at);
            for (int j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > indent; j++)
                block += " " + lines[j].Trim();
            result.Add(block);
        }
        return result;
    }

    protected static string Letters(IEnumerable<string> objects) =>
        string.Concat(objects.Select(x => Regex.Match(x, "Letter <(.)>").Groups[1].Value));

    protected static string Control(string shown) => Regex.Match(shown, @"\[(\d+)").Groups[1].Value;

    // Taps the letter tiles of word in turn; returns what was printed.
    protected string Type(string word)
    {
        var printed = "";
        foreach (var letter in word)
        {
            var tile = Objects(Run("screen"), "LetterBox(Clone)").First(x => x.Contains("Letter <" + letter + ">"));
            printed += Run("tap " + Control(tile));
        }
        return printed;
    }

    public void Dispose()
    {
        HeadlessPlayer.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
