// Stand-in for Unity: yield instructions, Time, Application, Debug, Screen, SystemInfo, PlayerPrefs, scenes and
// the plain engine components (Sprite, AudioSource, Animator, Camera, SpriteRenderer) the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal int readyFrame;
        internal float resumeAt;
        internal bool endOfFrame;
        internal Func<bool> waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>Called by the frame loop while a coroutine waits on it.</summary>
        internal virtual bool Poll()
        {
            return isDone;
        }
    }

    public static class Time
    {
        /// <summary>Real seconds since the player started, at the start of this frame.</summary>
        public static float time => Runtime.FrameTime;

        public static float deltaTime => Runtime.DeltaTime;
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform => PlayerHost.Platform;

        public static void Quit()
        {
            PlayerHost.QuitRequested = true;
            PlayerHost.Write("quit", "");
        }

        public static void OpenURL(string url)
        {
            PlayerHost.Write("url", url);
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            PlayerHost.Write("log", condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message?.ToString() ?? "Null", "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message?.ToString() ?? "Null", "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message?.ToString() ?? "Null", "", LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log("Exception: " + exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine and user, like Unity's hash of the hardware ids.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var bytes = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(bytes).ToLowerInvariant();
            }
        }
    }

    /// <summary>Kept in "playerprefs.json" in PlayerHost.DataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static Dictionary<string, string> Values
        {
            get
            {
                var path = Path.Combine(PlayerHost.DataPath, "playerprefs.json");
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(PlayerHost.DataPath);
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }
    }

    /// <summary>A blank placeholder with a name.</summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>For the host: a placeholder sprite with that name.</summary>
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>Plays nothing.</summary>
    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying => false;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }

    /// <summary>Keeps its parameters (no controller, no states); triggers stay set until reset.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>For the host: every parameter set so far.</summary>
        public IReadOnlyDictionary<string, object> Parameters => parameters;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
    }

    /// <summary>An orthographic camera looking along z; the screen is Screen.width by Screen.height.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Width over height of the screen, as a camera that fills it has.</summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2f * orthographicSize, p.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public class Renderer : Component
    {
        /// <summary>A unit square at the object, scaled by the object's scale.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public sealed class SpriteRenderer : Renderer
    {
    }

    /// <summary>Only the alias target of a using line; no members are called.</summary>
    public static class GUILayout
    {
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Only its namespace is named by a using line.</summary>
    public sealed class SpriteAtlas : Object
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Runtime.PendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Runtime.SceneName };
        }
    }
}
