// Host: the Unity player's part, the frames, and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// The host: plays the Unity player's part. It builds Scene_Intro, runs the frames and reads typed
/// commands, one a line, printing what each did. The optional argument is the folder of the saved data.
/// </summary>
public static class Program
{
    /// <summary>
    /// One buffer collects every command's printout: Execute clears it first, and ShowScreen also
    /// writes notifications into it directly.
    /// </summary>
    static readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// Holds the notification text last printed, so the list is printed again only after it
    /// changes.
    /// </summary>
    static string lastNotifications = "";

    public static void Main(string[] args)
    {
        // With the invariant culture, float.Parse and the printed numbers use "." whatever the
        // machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The prefs file lives in the folder given as the first argument, or else in the current
        // directory.
        PlayerPrefs.path = Path.Combine(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory(), "PlayerPrefs.json");
        // Registration must come before LoadScene, because it fills the scene and prefab tables
        // LoadScene and the scripts look names up in.
        Scenes.Register();
        UnityPlayer.LoadScene("Scene_Intro");
        // One frame runs before the first command, so the intro scene's scripts have already
        // stepped once.
        UnityPlayer.Step();
        Console.WriteLine("Scene_Intro started");
        string line;
        // The loop ends when a frame or the quit command sets quitRequested, or when input runs
        // out; blank lines are skipped.
        while (!UnityPlayer.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.Write(Execute(line));
        }
        // As Unity does on quitting, the preferences are written.
        PlayerPrefs.Save();
        Console.WriteLine("quit");
    }

    /// <summary>Runs one command and returns what it printed.</summary>
    static string Execute(string line)
    {
        output.Clear();
        // At most three words are taken, so for "send Type Method arg" everything after the type,
        // spaces included, stays together in words[2].
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Commands missing an argument throw IndexOutOfRangeException on words[1] or words[2],
            // which the catch below turns into a "cannot" line.
            switch (words[0])
            {
                // The seconds become a frame count through Time.deltaTime before the frames run.
                case "wait": Run(Frames(words[1])); Print("waited " + words[1] + " s"); break;
                case "away": Away(float.Parse(words[1])); break;
                case "screen": ShowScreen(); break;
                case "send": SendCommand(words); break;
                // Without a target, the tap lands on the fixed point (270, 480).
                case "tap": Tap(words.Length > 1 ? ScreenPoint(Find(words[1])) : new Vector2(270, 480)); break;
                case "drag": Drag(Find(words[1]), Find(words[2])); break;
                // The key name is parsed ignoring case, then one frame runs to let scripts read
                // it.
                case "key": Input.SetKeyDown(Enum.Parse<KeyCode>(words[1], true)); Run(1); Print("pressed " + words[1]); break;
                case "focus": Focus(bool.Parse(words[1])); Run(1); Print("focus " + words[1]); break;
                case "pick": Pick(words[1], words[2]); break;
                case "quit": UnityPlayer.quitRequested = true; break;
                default: Print("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Print("cannot: " + line + " (" + e.Message + ")");
        }
        // Errors UnityPlayer gathered while the command ran are printed after its output and then
        // cleared, so each one appears once.
        foreach (string error in UnityPlayer.Errors) Print("error: " + error);
        UnityPlayer.Errors.Clear();
        return output.ToString();
    }

    static void Print(string text) { output.AppendLine(text); }

    /// <summary>
    /// With a deltaTime of 0.02, "1.5" gives 1.5 / 0.02 = 75 frames, rounded to the nearest whole
    /// frame.
    /// </summary>
    static int Frames(string seconds) => (int)Math.Round(float.Parse(seconds) / Time.deltaTime);

    static void Run(int frames)
    {
        // Stepping stops early once a frame requests quitting.
        for (int i = 0; i < frames && !UnityPlayer.quitRequested; i++) UnityPlayer.Step();
    }

    /// <summary>The n-th active component of that type, or of a type it derives from: "Type" or "Type#n".</summary>
    static MonoBehaviour Find(string spec)
    {
        // "Type#2" picks the third match and "Type" the first; matches come in UnityPlayer.All
        // order and then component order on each object.
        string[] parts = spec.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        List<MonoBehaviour> found = UnityPlayer.All().Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(c => IsA(c.GetType(), parts[0])).ToList();
        if (n >= found.Count) throw new ArgumentException("no active " + spec);
        return found[n];
    }

    /// <summary>
    /// The chain is walked until BaseType runs out, comparing simple names without namespaces.
    /// </summary>
    static bool IsA(Type type, string name) => type != null && (type.Name == name || IsA(type.BaseType, name));

    static Vector2 ScreenPoint(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);

    static void SendCommand(string[] words)
    {
        MonoBehaviour target = Find(words[1]);
        string method = words[2].Split(' ')[0];
        // The argument is the text after the method name: "send Popup_Option OnLanguage English"
        // gives method "OnLanguage" and argument "English".
        string arg = words[2].Contains(' ') ? words[2].Substring(method.Length + 1) : null;
        object[] args = new object[0];
        if (arg != null)
        {
            var m = UnityPlayer.Find(target.GetType(), method, 1);
            if (m == null) throw new ArgumentException("no " + method + " with one argument");
            // The text is converted to the one parameter's type with the invariant culture; a
            // failed conversion such as "x" to int throws FormatException.
            args = new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        }
        else if (UnityPlayer.Find(target.GetType(), method, 0) == null) throw new ArgumentException("no " + method);
        UnityPlayer.Send(target, method, args);
        // One frame runs after the send, so the call's effects show before the next command.
        Run(1);
        Print("sent " + method + (arg == null ? "" : " " + arg) + " to " + words[1]);
    }

    /// <summary>A touch: it begins in one frame and ends in the next.</summary>
    static void Tap(Vector2 point)
    {
        // The touch begins and ends in separate frames, so scripts see Began and Ended on
        // different frames.
        Input.SetTouch(point, TouchPhase.Began);
        Run(1);
        Input.SetTouch(point, TouchPhase.Ended);
        Run(1);
        Print("tapped " + point);
    }

    /// <summary>Press a, drag it onto b, let the frames run, release.</summary>
    static void Drag(MonoBehaviour a, MonoBehaviour b)
    {
        // Both screen points are taken before anything moves, and OnDrag gets the whole distance
        // to minus from as one delta.
        Vector2 from = ScreenPoint(a), to = ScreenPoint(b);
        Input.mousePosition = from;
        a.gameObject.SendMessage("OnPress", true);
        Run(1);
        Input.mousePosition = to;
        // Unity's bool test on a is false once its object is destroyed, so after a frame has
        // removed it the later messages are skipped.
        if (a) a.gameObject.SendMessage("OnDrag", new Vector2(to.x - from.x, to.y - from.y));
        Run(10);
        if (a) a.gameObject.SendMessage("OnPress", false);
        Run(1);
        Print("dragged " + from + " to " + to);
    }

    static void Focus(bool focus)
    {
        // Every behaviour UnityPlayer.Running yields gets OnApplicationFocus with the same flag.
        foreach (MonoBehaviour b in UnityPlayer.Running()) UnityPlayer.Send(b, "OnApplicationFocus", focus);
    }

    /// <summary>The player leaves for that long: focus lost, the clock moves, focus back.</summary>
    static void Away(float seconds)
    {
        // The clock moves between losing and regaining focus, so scripts that act on focus see the
        // elapsed time when focus returns.
        Focus(false);
        UnbiasedTime.Instance.AddAway(seconds);
        Focus(true);
        Run(1);
        Print("away " + seconds + " s");
    }

    static void Pick(string type, string choice)
    {
        ((UIPopupList)Find(type)).value = choice;
        Run(1);
        Print("picked " + choice);
    }

    static bool OnScreen(Camera camera, GameObject go)
    {
        Vector3 p = camera.WorldToScreenPoint(go.transform.position);
        // A point counts as on screen when its x and y lie within the screen, edges included;
        // depth is not checked.
        return p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height;
    }

    /// <summary>The scene, the music, what shows, and what the stand-ins noted since the last screen.</summary>
    static void ShowScreen()
    {
        Camera camera = Camera.main;
        Print("scene: " + Application.loadedLevelName);
        Print("music: " + (AudioController.music ?? "none") + " " + string.Join(" ", AudioController.categoryVolumes.Select(p => p.Key + "=" + p.Value)));
        // Only active objects on screen are listed, and a sprite's alpha is printed only below 1,
        // for example "alpha 0.5".
        foreach (GameObject go in UnityPlayer.All().Where(g => g.activeInHierarchy && OnScreen(camera, g)))
        {
            foreach (UILabel label in go.GetComponents<UILabel>()) Print(go.name + ": " + label.text);
            foreach (UISprite sprite in go.GetComponents<UISprite>()) Print(go.name + " [" + sprite.spriteName + "]" + (sprite.alpha < 1 ? " alpha " + sprite.alpha.ToString("0.##") : ""));
            foreach (SpriteRenderer tint in go.GetComponents<SpriteRenderer>()) Print(go.name + " tint " + tint.color);
        }
        Print("popups: " + string.Join(" ", UnityPlayer.All().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Popup_Base>()).Select(p => p.GetType().Name)));
        // Sounds, analytics events and shown entries are printed and then cleared, so each screen
        // lists only what happened since the previous one.
        Print("sounds: " + string.Join(" ", AudioController.played));
        AudioController.played.Clear();
        foreach (string e in Analytics.Events) Print("event: " + e);
        Analytics.Events.Clear();
        foreach (string shown in PlayGamesPlatform.Shown) Print(shown);
        PlayGamesPlatform.Shown.Clear();
        string notifications = string.Concat(NotificationManager.scheduled.Select(n =>
            "notification at " + n.At.ToString("ddd yyyy-MM-dd HH:mm") + ": " + n.Title + " / " + n.Message + " / " + n.Ticker + "\n"));
        // Because lastNotifications starts empty, an empty schedule prints nothing until something
        // has been scheduled and then the list empties again.
        if (notifications != lastNotifications) output.Append(notifications.Length > 0 ? notifications : "notifications: none\n");
        lastNotifications = notifications;
    }
}
