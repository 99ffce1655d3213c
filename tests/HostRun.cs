using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the host as a user would, with a folder of its own for the saved data.</summary>
public class HostRun
{
    public readonly string Folder = Directory.CreateTempSubdirectory("som-host-").FullName;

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
}
