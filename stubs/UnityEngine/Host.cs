// Stand-in for Unity (UnityEngine): Host, the engine loop (frames, lifecycle by reflection, scenes, prefabs, destroy) driven by the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<string> guiPresses = new List<string>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        internal static int building, templating, frame;
        internal static string activeScene = "", pendingScene;
        static bool inFrame;
        public static bool quit;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
        public static void Key(KeyCode key) { Input.nextDown.Add(key); }
        public static void MouseClick() { Input.nextMouse = true; }
        public static void Gui(string label) { guiPresses.Add(label); }
        public static List<GameObject> Objects() { return live.FindAll(g => !g.destroyed); }

        public static GameObject Find(string path)
        {
            // Active objects first; a name may itself hold '/' (network objects are named by prefab path).
            string[] parts = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (GameObject g in live)
            {
                // Unlike Unity's GameObject.Find, which returns only active objects, this falls
                // back to an inactive match when no active object has the name or path.
                if (!g.destroyed && (found == null || g.activeInHierarchy) && (Host.EndsWith(g, parts, true) || Path(g) == path))
                {
                    if (g.activeInHierarchy)
                    {
                        return g;
                    }
                    found = g;
                }
            }
            return found;
        }
        public static string Path(GameObject go)
        {
            Transform p = go.transform.parentT;
            return (object)p == null ? go.name : Path(p.go) + "/" + go.name;
        }

        public static void Frame()
        {
            inFrame = true;
            frame++;
            Input.NextFrame();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
            // more times per frame to keep a fixed time step.
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            StepCoroutines();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            foreach (Object d in pendingDestroy.ToArray())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d);
            }
            string scene = pendingScene;
            pendingScene = null;
            if (scene != null)
            {
                LoadScene(scene);
            }
            inFrame = false;
        }

        // --- scenes and prefabs ---
        internal static void RequestScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                LoadScene(name);
            }
        }
        static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in live.ToArray())
            {
                if (!g.destroyed && (object)g.transform.parentT == null && !g.keep)
                {
                    DestroyNow(g);
                }
            }
            activeScene = name;
            Build(() => { build(); return null; });
            Guard(() => SceneManager.RaiseLoaded(new Scene(name)));
        }
        // Runs a builder with Awake calls deferred until the outermost builder returns.
        static GameObject Build(Func<GameObject> build)
        {
            GameObject r = null;
            building++;
            try
            {
                r = build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (GameObject g in live.ToArray())
                {
                    WakeObject(g);
                }
            }
            return r;
        }
        internal static GameObject Template(string path)
        {
            Object o;
            if (assets.TryGetValue(path, out o))
            {
                return o as GameObject;
            }
            Func<GameObject> build;
            GameObject g;
            if (prefabs.TryGetValue(path, out build))
            {
                templating++;
                g = Build(build);
                templating--;
                if (g != null)
                {
                    g.prefabPath = path;
                }
            }
            else
            {
                // Unlike Unity, where Resources.Load gives null for a path with no asset, an
                // unknown path here yields a placeholder GameObject with a sprite named by the
                // path, cached in assets so later loads return that same object.
                templating++;
                g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                templating--;
                g.blank = true;
                g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = path };   // missing art: a blank sprite named by its path
            }
            assets[path] = g;
            return g;
        }

        // --- Instantiate ---
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // The scripts instantiate only GameObjects, never a component or an asset.
            GameObject src = (GameObject)original;
            GameObject made = null;
            Build(() =>
            {
                Func<GameObject> build;
                if (src.prefabPath != null && prefabs.TryGetValue(src.prefabPath, out build))
                {
                    // A clone of a registered prefab is rebuilt by calling its builder again, so
                    // changes made to the template after loading are not copied, unlike Unity's
                    // Instantiate, which copies the original's current state.
                    made = build();
                    made.prefabPath = src.prefabPath;
                }
                else
                {
                    // Of a blank (the only other kind the scripts instantiate), a new blank.
                    made = new GameObject(src.name);
                    made.blank = true;
                }
                made.name = src.name + "(Clone)";
                if (pos.HasValue)
                {
                    made.transform.position = pos.Value;
                    made.transform.rotation = rot.Value;
                }
                return made;
            });
            return made;
        }
        // --- destroy ---
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed)
            {
                return;
            }
            Component c = o as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c != null)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            GameObject g = o as GameObject;
            if (g == null)
            {
                o.destroyed = true;
                return;
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                DestroyNow(child.go);
            }
            Transform p = g.transform.parentT;
            if ((object)p != null)
            {
                p.children.Remove(g.transform);
            }
            // Nothing is called on the destroyed behaviours: unlike Unity, no OnDisable or
            // OnDestroy is sent before the object and its components are marked destroyed and
            // dropped from live.
            Kill(g);
        }
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            live.Remove(g);
        }

        // --- lifecycle ---
        internal static bool IsEnabled(Component c)
        {
            Behaviour b = c as Behaviour;
            Collider col = c as Collider;
            return b != null ? b.enabled : col == null || col.enabled;
        }
        internal static void Added(Component c)
        {
            if (building == 0 && !c.go.template && c.go.activeInHierarchy)
            {
                Wake(c as MonoBehaviour);
            }
        }
        static void Wake(MonoBehaviour mb)
        {
            if (mb != null && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Call(mb, "Awake", false, null);
            }
        }
        static void WakeObject(GameObject g)
        {
            if (!g.destroyed && !g.template && g.activeInHierarchy)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Wake(c as MonoBehaviour);
                }
            }
        }
        // Called after SetActive or the parent changed: Awake down the subtree that became active.
        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.template || g.destroyed || g.activeInHierarchy == was)
            {
                return;
            }
            Toggle(g, !was);
        }
        /// <summary>
        /// Only Awake is ever sent from here: unlike Unity, no OnEnable is called when an object
        /// turns on and nothing at all, not OnDisable, when it turns off.
        /// </summary>
        static void Toggle(GameObject g, bool on)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (on && !mb.awoken)
                {
                    if (building == 0)
                    {
                        Wake(mb);
                    }
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.go.activeFlag)
                {
                    Toggle(child.go, on);
                }
            }
        }
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.started && Runs(mb, false))
                    {
                        mb.started = true;
                        any = true;
                        Call(mb, "Start", false, null);
                    }
                }
            }
        }
        static bool Runs(MonoBehaviour mb, bool started)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.started == started && mb.go.activeInHierarchy;
        }
        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> r = new List<MonoBehaviour>();
            foreach (GameObject g in live.ToArray())
            {
                if (!g.destroyed && g.activeInHierarchy)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour)
                        {
                            r.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            return r;
        }
        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Runs(mb, true))
                {
                    Call(mb, method, false, null);
                }
            }
        }
        // OnApplicationQuit to every awake behaviour on an active object.
        internal static void SendToAll(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy)
                {
                    Call(mb, method, false, null);
                }
            }
        }

        // --- reflection calls ---
        internal static MethodInfo FindMethod(Type type, string name, int argc, object arg)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] all;
            if (!methods.TryGetValue(key, out all))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                        {
                            found.Add(m);
                        }
                    }
                }
                methods[key] = all = found.ToArray();
            }
            foreach (MethodInfo m in all)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (argc == 1 && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    return m;
                }
            }
            foreach (MethodInfo m in all)
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            return null;
        }
        // Calls a method by name (any access level); exceptions are logged. True if the method exists.
        internal static bool Call(Component target, string name, bool hasArg, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, hasArg ? 1 : 0, arg);
            if (m == null)
            {
                return false;
            }
            object r = null;
            Guard(() => r = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null));
            if (r is IEnumerator && target is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
            }
            return true;
        }
        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string at = (e.StackTrace ?? "").Trim().Split('\n')[0].Trim();
            // Only the exception type, message and first stack frame are logged, unlike Unity's
            // console, which keeps the full stack trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
        }

        // --- coroutines ---
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved = false, failed = true;
                Guard(() => { moved = top.MoveNext(); failed = false; });
                if (failed)
                {
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                c.resumeFrame = frame + 1;
                if (y is IEnumerator)
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                }
                c.waitFor = y as Coroutine;
                return;
            }
            c.done = true;
            routines.Remove(c);
        }
        static void StepCoroutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    routines.Remove(c);
                }
                else if (c.resumeFrame <= frame && c.waitUntil <= Time.time + 1e-4f && (c.waitFor == null || c.waitFor.done))
                {
                    c.waitFor = null;
                    Advance(c);
                }
            }
        }
        // --- components ---
        internal static Component AddForBlank(GameObject g, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            return g.AddComponent(type);
        }
        internal static Component[] Collect(GameObject g, Type type, bool children, bool includeInactive, bool all)
        {
            List<Component> r = new List<Component>();
            CollectInto(g, type, children, includeInactive, all, r);
            return r.ToArray();
        }
        static void CollectInto(GameObject g, Type type, bool children, bool includeInactive, bool all, List<Component> r)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    r.Add(c);
                    if (!all)
                    {
                        return;
                    }
                }
            }
            if (children)
            {
                foreach (Transform t in g.transform.children)
                {
                    if (!all && r.Count > 0)
                    {
                        return;
                    }
                    CollectInto(t.go, type, true, includeInactive, all, r);
                }
            }
        }
        internal static T[] Collect<T>(GameObject g, bool children, bool includeInactive, bool all)
        {
            Component[] found = Collect(g, typeof(T), children, includeInactive, all);
            T[] r = new T[found.Length];
            for (int i = 0; i < found.Length; i++)
            {
                r[i] = (T)(object)found[i];
            }
            return r;
        }
        // True when the object's path ends with parts (or equals them, from a root, when fromRoot).
        internal static bool EndsWith(GameObject g, string[] parts, bool fromRoot)
        {
            Transform t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if ((object)t == null || t.go.name != parts[i])
                {
                    return false;
                }
                t = t.parentT;
            }
            return !fromRoot || (object)t == null;
        }
    }
}
