// Stand-in for the smaller Unity parts the scripts name: the inspector attributes, Font,
// Animator, ParticleSystem, SpriteRenderer; Analytics (notes each event) and Unity Ads (never ready).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public enum FontStyle { Normal, Bold, Italic }

    public class Font : Object
    {
        /// <summary>No glyphs to render here.</summary>
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public class ParticleSystem : Component { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>What was sent, for the host's screen.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>No ad is ever ready, and Show shows nothing.</summary>
    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) => false;
        public static void Show(string placementId = null, ShowOptions options = null) { }
    }
}
