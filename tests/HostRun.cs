using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>Runs the host as a user would, with a folder of its own for the saved data.</summary>
public class HostRun
{
    public readonly string Folder = Directory.CreateTempSubdirectory("som-host-").FullName;
    readonly Dictionary<string, string> seeded = new Dictionary<string, string>();

    string PrefsFile => Path.Combine(Folder, "PlayerPrefs.json");

    /// <summary>A game saved with this player and these basket soms ("index,state,recover:" each).</summary>
    public static HostRun SavedGame(string user, string soms) => new HostRun().Seed("USER_DATA", user).Seed("SOM_DATA", soms);

    /// <summary>A saved key, as an earlier run would leave it.</summary>
    public HostRun Seed(string key, string value)
    {
        seeded[key] = value;
        File.WriteAllText(PrefsFile, JsonSerializer.Serialize(seeded));
        return this;
    }

    /// <summary>What the run saved.</summary>
    public string Saved(string key) =>
        JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PrefsFile)).GetValueOrDefault(key);

    /// <summary>Types the commands, one a line, and returns all the host printed.</summary>
    public string Run(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), Folder })
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Folder
        };
        using Process host = Process.Start(start);
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    /// <summary>Each screen the run printed, in order.</summary>
    public static string[] Screens(string output) => output.Split("scene: ").Skip(1).ToArray();

    public static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>A label's number, past any colour markup and thousands commas.</summary>
    public static int Number(string screen, string label) =>
        int.Parse(Regex.Match(screen, label + @": (?:\[[0-9A-F]{6}\])?([0-9,]+)").Groups[1].Value.Replace(",", ""));

    /// <summary>From 1.2 s into a run (when a start item can be bought), waits out the countdown, then taps that keep the som flying about level in the middle of the screen.</summary>
    public static IEnumerable<string> Hover(int taps) =>
        new[] { "wait 4.5" }.Concat(Enumerable.Repeat(new[] { "tap", "wait 0.74" }, taps).SelectMany(t => t));
}
