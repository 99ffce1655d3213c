// Host: the scene and prefab files' part, what places an object and its components.
using UnityEngine;

/// <summary>
/// What a scene or prefab file holds: objects placed in anchor space, with the components and
/// field values the scripts read.
/// </summary>
public static class Make
{
    /// <summary>The scene's root as NGUI's UIRoot stands: 960 pixels fill the screen's height.</summary>
    public static GameObject Root()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        GameObject root = new GameObject("UI Root");
        root.transform.localScale = Vector3.one * (2f / 960f);
        return root;
    }

    public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component =>
        Child(parent, name, x, y).AddComponent<T>();

    public static UILabel Label(GameObject parent, string name, float x = 0, float y = 0, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name, x, y);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(GameObject parent, string name, string spriteName, float x = 0, float y = 0)
    {
        UISprite sprite = Add<UISprite>(parent, name, x, y);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>The scene script on a root with a UIPanel, and the anchor whose (0, 0) is the bottom-left corner.</summary>
    public static T Scene<T>(out GameObject anchor) where T : Component
    {
        GameObject scene = Child(Root(), typeof(T).Name);
        scene.AddComponent<UIPanel>();
        anchor = Child(scene, "Anchor", -270, -480);
        return scene.AddComponent<T>();
    }

    /// <summary>A popup: its script on a root with a UIPanel.</summary>
    public static T Popup<T>(string name) where T : Component
    {
        GameObject popup = new GameObject(name);
        popup.AddComponent<UIPanel>();
        return popup.AddComponent<T>();
    }

    public static GameObject Prefab(GameObject go) => UnityPlayer.MakePrefab(go);
}
