// Stand-in for Unity's 2D physics, input and camera: colliders on active objects overlap in world
// space and get their enter messages; a touch or key lasts one frame; the camera maps the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders reduce to a world-space centre and half size. Circles are tested as circles and
    /// every other shape as an axis-aligned box. Physics2D.Simulate compares every enabled collider
    /// on an active object, and remembers the touching pairs so that only new pairs get messages.
    /// Camera maps screen pixels through an orthographic size.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The world box around the collider: centre and half size.</summary>
        internal virtual void Bounds(out Vector2 centre, out Vector2 half)
        {
            WidgetBox(Vector2.zero, out centre, out half);
        }

        /// <summary>A zero size takes the size and pivot of the widget on the object, as NGUI's auto-resize does.</summary>
        internal void WidgetBox(Vector2 size, out Vector2 centre, out Vector2 half)
        {
            Vector2 pivotShift = Vector2.zero;
            if (size.x == 0 && size.y == 0)
            {
                UIWidget w = GetComponent<UIWidget>();
                size = w == null ? new Vector2(100, 100) : new Vector2(w.width, w.height);
                if (w != null) pivotShift = w.PivotOffset();
            }
            Vector3 s = transform.lossyScale;
            centre = transform.TransformPoint(new Vector3(offset.x + pivotShift.x, offset.y + pivotShift.y, 0));
            half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        internal override void Bounds(out Vector2 centre, out Vector2 half) { WidgetBox(size, out centre, out half); }
    }

    /// <summary>A polygon counts as its box.</summary>
    public class PolygonCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D
    {
        /// <summary>
        /// Unity's default radius is 0.5; this stub starts at 50.
        /// </summary>
        public float radius = 50f;

        internal override void Bounds(out Vector2 centre, out Vector2 half)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            centre = transform.TransformPoint(offset);
            half = new Vector2(r, r);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    /// <summary>Unity's 3D types, only named by the scripts.</summary>
    public class Collider : Component { }
    public class Collision { }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Active()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in UnityPlayer.All())
                if (go.activeInHierarchy) foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) list.Add(c);
            return list;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Bounds(out Vector2 ca, out Vector2 ha);
            b.Bounds(out Vector2 cb, out Vector2 hb);
            if (a is CircleCollider2D && b is CircleCollider2D)
                return Dist(ca.x - cb.x, ca.y - cb.y) < ha.x + hb.x;
            if (a is CircleCollider2D || b is CircleCollider2D)
            {
                Vector2 cc = a is CircleCollider2D ? ca : cb, box = a is CircleCollider2D ? cb : ca, hbox = a is CircleCollider2D ? hb : ha;
                float r = a is CircleCollider2D ? ha.x : hb.x;
                float nx = Math.Clamp(cc.x, box.x - hbox.x, box.x + hbox.x), ny = Math.Clamp(cc.y, box.y - hbox.y, box.y + hbox.y);
                return Dist(cc.x - nx, cc.y - ny) < r;
            }
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }

        static float Dist(float x, float y) => (float)Math.Sqrt(x * x + y * y);

        /// <summary>After FixedUpdate: pairs that start to overlap get their enter messages, both sides.</summary>
        internal static void Simulate()
        {
            List<Collider2D> all = Active();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            // No Rigidbody2D is needed for a pair to be tested here. In Unity, at least one side
            // must have one before any contact or trigger message comes.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j]))
                    {
                        now.Add((all[i], all[j]));
                        if (!touching.Contains((all[i], all[j]))) entered.Add((all[i], all[j]));
                    }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Message(a, b, trigger);
                Message(b, a, trigger);
            }
        }

        static void Message(Collider2D self, Collider2D other, bool trigger)
        {
            if (!self || !other) return;
            if (trigger) self.gameObject.SendMessage("OnTriggerEnter2D", other);
            else self.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = other });
        }

        /// <summary>With no direction: the collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            // Each collider holding the point overwrites the one before, so the last in the walk
            // wins, and points on an edge count. Unity instead returns the first hit along the
            // ray.
            foreach (Collider2D c in Active())
            {
                c.Bounds(out Vector2 centre, out Vector2 half);
                if (c is CircleCollider2D ? Dist(origin.x - centre.x, origin.y - centre.y) <= half.x
                    : Math.Abs(origin.x - centre.x) <= half.x && Math.Abs(origin.y - centre.y) <= half.y) hit.collider = c;
            }
            return hit;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Escape }

    /// <summary>The host sets a touch or a key; it lasts one frame.</summary>
    public static class Input
    {
        static readonly List<Touch> frameTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition;
        public static int touchCount => frameTouches.Count;
        public static Touch[] touches => frameTouches.ToArray();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            frameTouches.Add(new Touch { position = position, phase = phase });
            mousePosition = position;
        }

        public static void SetKeyDown(KeyCode key) { keys.Add(key); }

        internal static void EndFrame()
        {
            frameTouches.Clear();
            keys.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in UnityPlayer.All())
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }

        /// <summary>
        /// This is orthographic only, and the camera's rotation and rect are left out. Unity's
        /// conversions follow both and also handle a perspective camera.
        /// </summary>
        float Unit => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
        }
    }
}
