// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor),
// EventDelegate and Localization (reads Resources/Localization.csv: the key, then a column a language).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Serialized with its target, as NGUI's is, so a clone's delegates call the clone.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly MonoBehaviour target;
    readonly string methodName;
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target) UnityPlayer.Send(target, methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

/// <summary>Moves its value over its duration after its delay, then runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor, direction = 1f, waited;

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        if (waited < delay) { waited += Time.deltaTime; return; }
        // Time.deltaTime follows Time.timeScale, so these tweens halt while the game is paused;
        // NGUI's tweens ignore the time scale by default.
        factor += direction * (duration > 0 ? Time.deltaTime / duration : 1f);
        if (style == Style.Loop && factor > 1f) factor -= 1f;
        if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        OnUpdate(Mathf.Clamp01(factor));
        if (style == Style.Once && (factor >= 1f || factor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayReverse()
    {
        direction = -1f;
        enabled = true;
    }

    public void AddOnFinished(EventDelegate.Callback del) { onFinished.Add(new EventDelegate(del)); }

    protected static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        // style is kept from any earlier setting here, whereas NGUI's Begin sets it back to Once.
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.factor = 0f;
        comp.direction = 1f;
        comp.waited = 0f;
        comp.duration = duration;
        comp.delay = delay;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r == null ? from : r.alpha; }
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float f) { value = from + (to - from) * f; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w == null ? from : w.color; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        return comp;
    }
}

public static class Localization
{
    static string[] languages;
    static Dictionary<string, string[]> texts;
    static int column = 1;

    static void Load()
    {
        if (texts != null) return;
        texts = new Dictionary<string, string[]>();
        string[] lines = ((TextAsset)Resources.Load("Localization")).text.Replace("\r", "").Split('\n');
        languages = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            // Cells are split at every comma, with no quoting, so a text holding a comma is cut
            // short; NGUI's CSV reader keeps commas inside quoted cells.
            string[] cells = lines[i].Split(',');
            if (cells[0].Length > 0) texts[cells[0]] = cells;
        }
        int stored = Array.IndexOf(languages, PlayerPrefs.GetString("Language"));
        if (stored > 0) column = stored;
    }

    /// <summary>One of the file's columns, by its heading, kept in PlayerPrefs; the first is the default.</summary>
    public static string language
    {
        get { Load(); return languages[column]; }
        set
        {
            Load();
            int i = Array.IndexOf(languages, value);
            if (i > 0) { column = i; PlayerPrefs.SetString("Language", value); }
        }
    }

    /// <summary>The text in the current language, or the key where there is none.</summary>
    public static string Get(string key, bool warnIfMissing = true)
    {
        Load();
        return texts.TryGetValue(key, out string[] cells) && column < cells.Length ? cells[column] : key;
    }
}
