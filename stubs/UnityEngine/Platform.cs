// Stand-in for the Unity engine's platform side: time, saved settings, the screen and camera, the
// application, input fed by the host, the log, GUI labels and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>The host's frame time scaled by timeScale.</summary>
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Returns the scaled frame time unsmoothed; Unity's smoothDeltaTime averages deltaTime
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }

        internal static double now;

        internal static void Advance(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = 0;
            frameCount = 0;
            now = 0;
        }
    }

    /// <summary>Kept in memory; Save writes them to a file beside the running program, which the
    /// next launch reads.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                            values[line[1]] = line[0] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture)
                                : line[0] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv =>
            string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", kv.Value is int ? "int" : kv.Value is float ? "float" : "string", kv.Key, kv.Value)));

        /// <summary>Removes every key, saved ones included.</summary>
        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            File.Delete(FilePath);
        }

        internal static void Reload() => values = null;
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields fixed at a 1080 by 1920 portrait screen, whereas Unity's Screen.width
        /// and height are read-only and report the real display or window.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Maps as an orthographic camera looking along z and ignores its rotation, while Unity
        /// applies the camera's full projection, perspective included.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * HalfWidth, centre.y + (position.y / Screen.height * 2 - 1) * orthographicSize, centre.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(((position.x - centre.x) / HalfWidth + 1) / 2, ((position.y - centre.y) / orthographicSize + 1) / 2, position.z - centre.z);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
    }

    /// <summary>OpenURL and Quit are recorded and logged.</summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string bundleIdentifier = string.Empty;
        public static string openedURL;
        public static bool quitRequested;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Debug.Log("Application: opened " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application: quit");
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>Fed by the host: one pointer (the mouse, or the first touch on Android), the
    /// accelerometer and key presses.</summary>
    public static class Input
    {
        static bool down, wasDown, canceled;
        static Vector2 pointer, lastPointer;
        static Touch touch;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition => pointer;
        public static int touchCount { get; private set; }

        /// <summary>
        /// Only button 0 can read as held; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && down;

        /// <summary>
        /// Ignores index and returns the single touch, while Unity throws for an index not below
        /// touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => touch;

        /// <summary>True in the frame after the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void SetPointer(Vector2 position, bool isDown)
        {
            pointer = position;
            down = isDown;
        }

        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>The system takes the touch away: the pointer goes up, the touch ends as Canceled.</summary>
        public static void CancelTouch()
        {
            down = false;
            canceled = true;
        }

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
            touchCount = Application.platform == RuntimePlatform.Android && (down || wasDown) ? 1 : 0;
            touch = new Touch
            {
                position = pointer,
                phase = !wasDown ? TouchPhase.Began : canceled ? TouchPhase.Canceled : !down ? TouchPhase.Ended
                    : pointer.x == lastPointer.x && pointer.y == lastPointer.y ? TouchPhase.Stationary : TouchPhase.Moved,
            };
            wasDown = down;
            canceled = false;
            lastPointer = pointer;
        }

        internal static void Reset()
        {
            down = wasDown = canceled = false;
            pressed.Clear();
            keysDown.Clear();
            touchCount = 0;
            acceleration = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public enum TextAnchor
    {
        UpperLeft,
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The text of the last label drawn.</summary>
        public static string lastLabel;

        /// <summary>
        /// Draws nothing and ignores position and style, keeping only the text; Unity's GUI.Label
        /// draws it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => lastLabel = text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes the host can build, by name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static string pending;

        /// <summary>Done at the end of the frame: unloads the scene and builds the named one.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject root in Engine.objects.Where(o => o.transform.parent is null).ToList())
                Engine.Destroy(root);
            // A name with no builder throws KeyNotFoundException here, while Unity logs an error
            // and loads nothing.
            builders[sceneName]();
        }
    }
}
