// Stand-in for Unity: Input (keys, mouse, scroll wheel, touches) as fed by PlayerHost for one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The keys the scripts read, with Unity's values.</summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftControl = 306
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Queue<bool>[] pendingMouse = { new Queue<bool>(), new Queue<bool>(), new Queue<bool>() };
        internal static float pendingScroll;
        internal static Touch[] touchList = new Touch[0];

        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3];
        private static readonly bool[] mouseDown = new bool[3];
        private static readonly bool[] mouseUp = new bool[3];
        private static float scroll;

        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            pendingDown = new HashSet<KeyCode>();
            pendingUp = new HashSet<KeyCode>(down.Where(k => !held.Contains(k)));
            for (int b = 0; b < 3; b++)
            {
                if (pendingMouse[b].Count > 0)
                {
                    bool now = pendingMouse[b].Dequeue();
                    mouseDown[b] = now && !mouseHeld[b];
                    mouseUp[b] = !now && mouseHeld[b];
                    mouseHeld[b] = now;
                }
            }
            scroll = pendingScroll;
            pendingScroll = 0;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            System.Array.Clear(mouseDown);
            System.Array.Clear(mouseUp);
            scroll = 0;
        }

        internal static void Reset()
        {
            EndFrame();
            pendingDown.Clear();
            pendingUp.Clear();
            held.Clear();
            foreach (var q in pendingMouse)
            {
                q.Clear();
            }
            System.Array.Clear(mouseHeld);
            pendingScroll = 0;
            touchList = new Touch[0];
        }

        public static bool anyKeyDown => down.Count > 0 || mouseDown.Any(b => b);

        public static bool anyKey => held.Count > 0 || down.Count > 0 || mouseHeld.Any(b => b);

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseUp[button];
        }

        public static Vector3 mousePosition => PlayerHost.MousePosition;

        /// <summary>Only "Mouse ScrollWheel" is fed.</summary>
        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 in this stub, while Unity throws an ArgumentException
            // for an axis that is not set up in the Input Manager.
            return axisName == "Mouse ScrollWheel" ? scroll : 0f;
        }

        public static int touchCount => touchList.Length;

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static Touch[] touches => touchList.ToArray();
    }
}
