// Stand-in for Unity (UnityEngine): Time, Debug, Application, PlayerPrefs, SystemInfo, Input, GUI, Resources, SceneManager, attributes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Time advances a fixed 1/30 s per Host frame (frame 45 reads 1.5 s), unlike Unity, which
        /// measures real elapsed time.
        /// </summary>
        public static float time { get { return Host.frame / 30f; } }
        public static float deltaTime { get { return 1f / 30f; } }
        public static float fixedDeltaTime { get { return 1f / 30f; } }
    }

    public static class Debug
    {
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + Text(message)); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Unlike Unity, where Quit ends the player, this only raises Host.quit and sends
            // OnApplicationQuit at once; frames go on until whoever drives Host stops.
            Host.quit = true;
            Host.SendToAll("OnApplicationQuit");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory for this process, unlike Unity, which saves them to disk
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T def)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is T ? (T)v : def;
        }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "device-local";
    }

    // The keys the scripts read (Unity's numbers).
    public enum KeyCode
    {
        B = 98, E = 101, I = 105, Q = 113, T = 116
    }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    // No device: answers what Host.Key/MouseClick were told. Touches: the example may fill Input.touches.
    public static class Input
    {
        internal static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static bool nextMouse, mouse;
        public static List<Touch> touchList = new List<Touch>();
        internal static void NextFrame()
        {
            up = down;
            down = nextDown;
            nextDown = new HashSet<KeyCode>();
            mouse = nextMouse;
            nextMouse = false;
        }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }

    public static class GUI
    {
        // true once for a label given to Host.Gui
        public static bool Button(Rect position, string text) { return Host.guiPresses.Remove(text); }
    }

    public static class Resources
    {
        // A registered prefab's template, else a blank placeholder GameObject (the same one for the same path).
        public static Object Load(string path) { return Host.Template(path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string sceneName;
        public Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        // Carried out at the end of the current frame (at once outside a frame).
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Host.activeScene); }
        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, LoadSceneMode.Single);
            }
        }
    }
}
