// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UI2DSprite, UILabel,
// UIPanel, UIPopupList, UISpriteAnimation) and NGUITools: they hold what the scripts set.
// Missing art is a blank placeholder: a sprite keeps its size.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { Center, Bottom, BottomLeft }

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>The art's own size: a placeholder keeps the size it has.</summary>
    public void MakePixelPerfect() { }

    /// <summary>Where the widget's centre stands from its object, by the pivot.</summary>
    internal Vector2 PivotOffset() => new Vector2(pivot == Pivot.BottomLeft ? width / 2f : 0, pivot == Pivot.Center ? 0 : height / 2f);
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public Type type;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UI2DSprite : UIBasicSprite { }

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    public string text = "";
    public int fontSize = 20;
    public Effect effectStyle;
    public Vector2 effectDistance;
    public Color effectColor;
    public Font trueTypeFont = new Font();
}

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public int depth;
    public RenderQueue renderQueue;
    public int startingRenderQueue = 3000;
    float panelAlpha = 1f;

    public override float alpha { get { return panelAlpha; } set { panelAlpha = value; } }
}

public class UIPopupList : UIWidget
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selected;

    /// <summary>A new choice runs onChange.</summary>
    public string value
    {
        get { return selected; }
        set
        {
            if (selected == value) return;
            selected = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
