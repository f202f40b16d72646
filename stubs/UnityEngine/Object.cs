// Stand-in for Unity (UnityEngine): Object (Unity null rules, Instantiate, Destroy), GameObject, Component, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        // --- Instantiate ---
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Host.Clone(original, position, rotation); }

        // --- Destroy ---
        public static void Destroy(Object obj)
        {
            if (!Dead(obj))
            {
                Host.pendingDestroy.Add(obj);
            }
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null)
            {
                // A child's whole root hierarchy is kept here, unlike Unity, which keeps only root
                // objects and warns when given a child.
                go.transform.root.gameObject.keep = true;
            }
        }

        // --- Find ---
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> r = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T)))
            {
                r.Add((T)o);
            }
            return r.ToArray();
        }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in Host.live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    r.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && Host.IsEnabled(c))
                    {
                        r.Add(c);
                    }
                }
            }
            return r.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool blank;          // placeholder: GetComponent/GetComponentInChildren add what is asked for
        internal bool template;       // prefab asset: no lifecycle, not in the scene
        internal bool keep;           // DontDestroyOnLoad root
        internal string prefabPath;   // registered prefab this template/instance was built from
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            template = Host.templating > 0;
            if (!template)
            {
                Host.live.Add(this);
            }
            // Every new object gets a RectTransform here, unlike Unity, where a new GameObject
            // gets a plain Transform.
            Attach(new RectTransform());
        }
        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parentT;
                return activeFlag && ((object)p == null || p.go.activeInHierarchy);
            }
        }
        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            Host.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            // On a blank placeholder, a missing component is created and returned, unlike Unity,
            // which returns null.
            return blank ? Host.AddForBlank(this, type) : null;
        }
        public T[] GetComponents<T>() { return Host.Collect<T>(this, false, true, true); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = Host.Collect(this, type, true, includeInactive, false);
            if (all.Length > 0)
            {
                return all[0];
            }
            // As in GetComponent, a blank placeholder gets the missing component created, where
            // Unity would return null.
            return blank ? Host.AddForBlank(this, type) : null;
        }
        public T[] GetComponentsInChildren<T>() { return Host.Collect<T>(this, true, false, true); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Host.Collect<T>(this, true, includeInactive, true); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.parentT)
            {
                if (t.go.activeInHierarchy || t.go.template)
                {
                    foreach (Component c in t.go.components)
                    {
                        if (c is T && !c.destroyed)
                        {
                            return (T)(object)c;
                        }
                    }
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || !activeInHierarchy)
            {
                return;
            }
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    found |= Host.Call(c, methodName, true, value);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // active objects only; "a/b" matches by the end of the path, "/a/b" from a root
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.live)
            {
                if (!go.destroyed && go.activeInHierarchy && Host.EndsWith(go, parts, name.StartsWith("/")))
                {
                    return go;
                }
            }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object uses gives an empty array here, unlike Unity, which throws for
            // a tag that is not defined.
            return Host.live.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// As a plain field, changing it runs no OnEnable or OnDisable here, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal float waitUntil;
        internal int resumeFrame;
        internal Coroutine waitFor;
    }
}
