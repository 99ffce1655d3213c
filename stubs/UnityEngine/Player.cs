// Stand-in for the Unity player's loop: scenes, the life cycle messages, frames, coroutines,
// Instantiate's clone, destroys; with Time, Application, Screen and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does between the scripts: the host registers each scene's builder and
    /// each Resources prefab, loads the first scene and calls Step for each frame.
    /// </summary>
    public static class UnityPlayer
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        /// <summary>What a script threw, as Unity's console would show it.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool quitRequested;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static int building;

        /// <summary>Builds objects with no life cycle until the build ends, then wakes the active ones.</summary>
        public static T Build<T>(Func<T> build)
        {
            building++;
            try { return build(); }
            finally { if (--building == 0) foreach (GameObject root in roots.ToArray()) Awaken(root); }
        }

        /// <summary>Makes an object a template: no life cycle, no frames, only clones of it run.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.parent = null;
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.kept) DestroyNow(root);
            Application.loadedLevelName = name;
            Build(() => { Scenes[name](); return 0; });
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Phase("FixedUpdate");
            Physics2D.Simulate();
            Phase("Update");
            foreach (Coroutine c in coroutines.ToArray()) c.Tick();
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Phase("LateUpdate");
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Every object below and with this one, parents first.</summary>
        public static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }

        /// <summary>Every object of the running scenes, in hierarchy order.</summary>
        public static IEnumerable<GameObject> All()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject g in Walk(root)) yield return g;
        }

        /// <summary>The behaviours that run: on active objects, enabled.</summary>
        public static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in All())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed) list.Add(b);
            return list;
        }

        static void Phase(string message)
        {
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour b in running)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in running)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message);
        }

        /// <summary>Awake, then OnEnable, for each behaviour of an active object not yet woken.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy) return;
            foreach (GameObject g in Walk(go))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.awoken || b.destroyed) continue;
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.enabled && !b.destroyed && g.activeInHierarchy) Send(b, "OnEnable");
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (building > 0 || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy)
            {
                foreach (GameObject g in Walk(go))
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour b && b.awoken && b.enabled && g.activeInHierarchy) Send(b, "OnEnable");
                Awaken(go);
            }
            else
            {
                foreach (GameObject g in Walk(go))
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour b && b.awoken && b.enabled && (g == go || g.activeSelf)) Send(b, "OnDisable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component component)
            {
                // Unity refuses to destroy a Transform and logs an error; this stub returns
                // silently and adds nothing to Errors.
                if (component is Transform) return;
                if (component is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            List<GameObject> all = new List<GameObject>(Walk(go));
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            roots.Remove(go);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        /// <summary>
        /// Calls the most derived method of that name, public or not, as Unity's messages do;
        /// what it throws is noted, as Unity's console would show it, and the frame goes on.
        /// </summary>
        public static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        public static void Report(Exception e)
        {
            string where = e.StackTrace?.Split('\n')[0].Trim();
            Errors.Add(e.GetType().Name + ": " + e.Message + " " + where);
        }

        public static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
                if (found != null) break;
            }
            return methods[(type, name, argCount)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static void EndCoroutine(Coroutine c) { coroutines.Remove(c); }

        /// <summary>
        /// A clone of the whole hierarchy with its components, as Unity's Instantiate makes it: the
        /// serialized fields are copied (all of an engine part, the public ones of a script), every
        /// reference into the original hierarchy points at its clone, and then the clone wakes.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            roots.Add(copy);
            Awaken(copy);
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false) { tag = source.tag, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(UnityPlayer).Assembly;
                    // Unity's Instantiate also copies private script fields marked SerializeField,
                    // but this stub copies only public script fields. Such private fields keep
                    // their constructor or initializer values in the clone.
                    if (f.IsNotSerialized || f.IsInitOnly || !(engine || f.IsPublic) || !(engine || Serialized(f.FieldType))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            Type type = value.GetType();
            if (type.IsClass && type.IsSerializable && !(value is Delegate) && !(value is string))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        double resumeAt;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Tick()
        {
            if (!owner || !owner.gameObject.activeInHierarchy) { UnityPlayer.EndCoroutine(this); return; }
            if (Time.frameCount >= resumeFrame && Time.now >= resumeAt - 1e-6) Resume();
        }

        internal void Resume()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { UnityPlayer.Report(e); more = false; }
            if (!more) { UnityPlayer.EndCoroutine(this); return; }
            resumeFrame = Time.frameCount + 1;
            // Any yielded value except WaitForSeconds, even a Coroutine, resumes on the next frame
            // here. Unity waits for a yielded Coroutine to finish and resumes WaitForEndOfFrame in
            // the same frame.
            resumeAt = routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>One fixed step a frame.</summary>
    public static class Time
    {
        /// <summary>
        /// This value is fixed here. In Unity, deltaTime is measured each frame and FixedUpdate may
        /// run zero or several times a frame. Here each Step is one FixedUpdate and 0.02 s, so 50
        /// steps make one second.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        internal static double now;
    }

    public enum SystemLanguage { Korean, English, Thai, Japanese, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool runInBackground;
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always English here; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Fixed here; Unity reports the device's current network state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only sets a flag the host can read, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { UnityPlayer.quitRequested = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 540 by 960, whereas Unity gives the real screen or window size in pixels.
        /// </summary>
        public static int width => 540;
        public static int height => 960;
        public static int sleepTimeout;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { UnityPlayer.RequestScene(sceneName); }
    }
}
