// Stand-in for the AudioController kit and the UnbiasedTime clock plug-in: no sound here; it
// remembers the music playing and each category's volume, and notes each sound played. The clock
// starts at the machine's time and moves with the game time run, plus any time spent away.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    public static string music;
    public static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
    /// <summary>The sounds played, for the host's screen.</summary>
    public static readonly List<string> played = new List<string>();

    public static void Play(string audioID) { played.Add(audioID); }
    public static void PlayMusic(string audioID) { music = audioID; }
    public static void StopMusic() { music = null; }
    public static bool IsPlaying(string audioID) => music == audioID;
    public static void SetCategoryVolume(string name, float volume) { categoryVolumes[name] = volume; }
}

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();
    readonly DateTime start = DateTime.Now;
    double awaySeconds;

    public DateTime Now() => start.AddSeconds(Time.now + awaySeconds);

    /// <summary>The player was away that long: the clock moves on with no frames run.</summary>
    public void AddAway(double seconds) { awaySeconds += seconds; }
}
