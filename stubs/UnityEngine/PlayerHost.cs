// Stand-in for the Unity player itself: the host program (example/Player, the tests) drives the
// frame loop, registers the scene builders that replace the scene files, and feeds the input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerHost
    {
        /// <summary>Where printer output, opened URLs, scene loads and Debug.Log lines go, one line each, with a prefix.</summary>
        public static System.IO.TextWriter Out = Console.Out;
        /// <summary>Writes "[prefix] text" to Out (prefixes used: log, print, url, scene, quit).</summary>
        public static void Write(string prefix, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                Out.WriteLine("[" + prefix + "]");
            }
            else
            {
                foreach (var line in text.Replace("\r", "").Split('\n'))
                {
                    Out.WriteLine("[" + prefix + "] " + line);
                }
            }
            Out.Flush();
        }

        /// <summary>Application.platform as the host sets it (default WindowsPlayer).</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;
        /// <summary>Folder of PlayerPrefs (Application.persistentDataPath).</summary>
        public static string DataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-player-data");

        /// <summary>The builder creates the scene's objects; Awake/OnEnable of objects it creates run after it returns, as after a scene file is read.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Runtime.Builders[name] = build;
        }
        /// <summary>Loads a scene now (first scene, the Player's load command): same effect as SceneManager.LoadScene at the end of a frame.</summary>
        public static void LoadScene(string name)
        {
            Runtime.LoadScene(name);
        }
        /// <summary>One frame: Start, Update, coroutines, Invoke, end of frame (pending scene load); then the one-frame input is cleared.</summary>
        public static void Frame()
        {
            Runtime.Frame();
        }
        /// <summary>Runs frames, about 30 a second, in real time, for that many seconds (at least one frame).</summary>
        public static void Wait(float seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            do
            {
                var next = DateTime.UtcNow.AddMilliseconds(33);
                Frame();
                var rest = next - DateTime.UtcNow;
                if (rest > TimeSpan.Zero)
                {
                    System.Threading.Thread.Sleep(rest);
                }
            }
            while (DateTime.UtcNow < end && !QuitRequested);
        }
        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Destroys every object (DontDestroyOnLoad ones too), clears input, pending loads, invokes and QuitRequested; builders stay registered.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Input.Reset();
            UI.Selectable.selected = null;
            MouseOver = null;
            QuitRequested = false;
        }
        /// <summary>Root objects of the loaded scene and of DontDestroyOnLoad, in creation order.</summary>
        public static IEnumerable<GameObject> RootObjects()
        {
            return Runtime.Objects.Where(g => g.transform.parent == null).ToList();
        }

        /// <summary>GetKeyDown, GetKey and anyKeyDown answer true for this key during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pendingDown.Add(key);
        }
        /// <summary>Held keys (e.g. LeftControl for ctrl+scroll): GetKey true until released.</summary>
        public static void SetKeyHeld(KeyCode key, bool held)
        {
            if (held && Input.held.Add(key))
            {
                Input.pendingDown.Add(key);
            }
            else if (!held && Input.held.Remove(key))
            {
                Input.pendingUp.Add(key);
            }
        }
        /// <summary>Mouse button held state; GetMouseButtonDown/Up answer true on the next frame after a change.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            Input.pendingMouse[button].Enqueue(down);
        }
        public static Vector3 MousePosition { get; set; }
        /// <summary>The object under the pointer: it gets OnMouseOver every frame, OnMouseDown when button 0 goes down, OnMouseExit when this changes.</summary>
        public static GameObject MouseOver { get; set; }
        /// <summary>Input.GetAxis("Mouse ScrollWheel") answers this during the next frame.</summary>
        public static void Scroll(float delta)
        {
            Input.pendingScroll += delta;
        }
        /// <summary>Input.touchCount / GetTouch answer these until changed.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList = touches ?? new Touch[0];
        }
        /// <summary>Shows a code to every working QRCodeDecodeController camera (fires onQRScanFinished).</summary>
        public static void ShowQRCode(string text)
        {
            foreach (var qr in Object.FindObjectsOfType<QRCodeDecodeController>())
            {
                qr.Show(text);
            }
        }
    }
}
