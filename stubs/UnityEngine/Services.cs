// Stand-in for Unity's services: Time, PlayerPrefs (kept in a file), SceneManager, Resources, Debug,
// Application, Screen, Input, GUI and Gizmos, the events, the attributes and the enums the game names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// A constant here, while in Unity fixedDeltaTime can be set and only starts at 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        // The file progress is kept in; a test points it at a file of its own.
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
        /// <summary>
        /// Every set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class AsyncOperation
    {
        internal string scene;
        internal SceneManagement.LoadSceneMode mode;
        public float progress;
        public bool isDone;

        // Progress moves over a few frames, stops at 0.9 and then the scene is put in place.
        internal void Advance()
        {
            if (progress < 0.9f) { progress = Mathf.Min(0.9f, progress + 0.3f); return; }
            Engine.loading = null;
            Engine.LoadNow(scene, mode);
            progress = 1;
            isDone = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out var o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.WriteLine(message); }
        public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxEditor, Android }
    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
        public static SystemLanguage systemLanguage;
        public static bool isPlaying = true;
        public static string openedURL;
        public static bool quit;

        /// <summary>
        /// The URL is only recorded and nothing is opened, unlike Unity, and Quit below likewise
        /// only sets a flag.
        /// </summary>
        public static void OpenURL(string url) { openedURL = url; }
        public static void Quit() { quit = true; }

        internal static void Reset() { platform = RuntimePlatform.LinuxEditor; systemLanguage = SystemLanguage.English; openedURL = null; quit = false; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum KeyCode { B, I, U }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        internal static void Reset() { keysUp.Clear(); acceleration = Vector3.zero; }
    }

    public static class GUI
    {
        // The label of the button the host clicked this frame.
        public static string clicked;

        /// <summary>
        /// Nothing is drawn and the match is on the label alone, so every button with the clicked
        /// text reports true in that frame.
        /// </summary>
        public static bool Button(Rect position, string text) { return clicked == text; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum TextAnchor { UpperCenter }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// A plain delegate field rather than an event as in Unity, so assigning with = replaces
        /// all handlers.
        /// </summary>
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return Engine.activeScene; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.loading = new AsyncOperation { scene = sceneName, mode = mode };
            return Engine.loading;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
