// Stand-in for the Unity engine (UnityEngine): the engine services the client calls (Time,
// Application, Debug, PlayerPrefs in memory, Resources, SystemInfo, Screen, Input, settings),
// the plain components without simulation (Camera, colliders, renderers, CanvasGroup), assets
// and the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum SystemLanguage
    {
        English = 10,
        Polish = 28,
        Russian = 30
    }

    /// <summary>Frame time; advanced by EngineHost.Tick.</summary>
    public static class Time
    {
        internal static double s_time;
        internal static float s_deltaTime;

        public static float time
        {
            get { return (float)s_time; }
        }

        public static float deltaTime
        {
            get { return s_deltaTime; }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_loadedLevelName = string.Empty;

        public static event LogCallback logMessageReceived;

        public static bool isEditor
        {
            // Always false in this stub, whereas Unity reports true when running inside the
            // Editor.
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            // Always English in this stub, whereas Unity reports the language of the device's
            // operating system.
            get { return SystemLanguage.English; }
        }

        /// <summary>
        /// Only stored in this stub, unlike Unity, which paces its frames to this rate;
        /// EngineHost.Tick advances by whatever step the host passes and never reads this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static string loadedLevelName
        {
            get { return s_loadedLevelName; }
        }

        /// <summary>
        /// At the end of the frame the roots not kept by DontDestroyOnLoad are destroyed and
        /// EngineHost.LoadScene is asked to build the level.
        /// </summary>
        public static void LoadLevel(string name)
        {
            EngineHost.s_pendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            // Only printed in this stub, whereas Unity hands the URL to the platform to open.
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>Passes a log message to the handlers; a handler's exception is only printed.</summary>
        internal static void Report(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers is null)
            {
                return;
            }
            foreach (LogCallback handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(condition, stackTrace ?? Environment.StackTrace, type);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("(a log handler threw " + e.GetType().Name + ")");
                }
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            s_loadedLevelName = string.Empty;
            targetFrameRate = -1;
        }
    }

    /// <summary>Writes to the console (Log to stdout, the rest to stderr) and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(Convert.ToString(message), LogType.Log, null, null);
        }

        public static void LogWarning(object message)
        {
            Write(Convert.ToString(message), LogType.Warning, null, null);
        }

        public static void LogError(object message)
        {
            Write(Convert.ToString(message), LogType.Error, null, null);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? string.Empty, exception.ToString());
        }

        private static void Write(string text, LogType type, string stackTrace, string console)
        {
            if (type == LogType.Log)
            {
                Console.WriteLine(text);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + (console ?? text));
            }
            Application.Report(text, stackTrace, type);
        }
    }

    /// <summary>In memory; EngineHost.Reset clears it.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return s_values.ContainsKey(key);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which writes the preferences to disk. The
        /// values live only in memory, so they are lost when the process ends or when
        /// EngineHost.Reset runs.
        /// </summary>
        public static void Save()
        {
        }
    }

    /// <summary>Returns what the host registered with EngineHost.Register, else null.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return EngineHost.s_resources.TryGetValue(path, out Object asset) && asset ? asset : null;
        }

        /// <summary>A component type is looked up on a registered GameObject, as for a prefab.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is T found)
            {
                return found;
            }
            return asset is GameObject go ? go.GetComponent<T>() : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is finished at once and nothing is unloaded, unlike Unity, where
            // unloading happens over later frames. A coroutine that yields this operation resumes
            // on the next frame.
            AsyncOperation op = new AsyncOperation();
            op.m_done = true;
            return op;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Made up once per run, so it differs on every start, unlike Unity, which gives a value
        /// that stays the same for a device.
        /// </summary>
        private static readonly string s_deviceId = Guid.NewGuid().ToString("N");

        /// <summary>Made up once per process.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return s_deviceId; }
        }

        public static string deviceModel
        {
            get { return "Stand-in device"; }
        }

        public static string operatingSystem
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    /// <summary>No input devices: nothing is ever pressed.</summary>
    public static class Input
    {
        public static bool GetMouseButton(int button)
        {
            return false;
        }
    }

    public static class QualitySettings
    {
        internal static int s_level;

        public static void SetQualityLevel(int index)
        {
            s_level = index;
        }

        public static int GetQualityLevel()
        {
            return s_level;
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    public class WWW
    {
        /// <summary>Form encoding: spaces become '+'.</summary>
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode { get; set; }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.FindActive(typeof(Camera).FullName))
                {
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return (Camera)c;
                    }
                }
                return null;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Group alpha and interactivity of a UI subtree, stored only.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    /// <summary>Holds no pixels: there is no screen to read.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    /// <summary>AddComponent adds the required component types first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;

        public RequireComponent(Type requiredComponent)
        {
            m_type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The minimum and maximum are dropped in this stub, whereas Unity's attribute keeps them
        /// in its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }
}
