// Headless Unity engine stand-in: Input. The console feeds it (pointer, keys, orientation); one touch mirrors
// the mouse's left button, as on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly Queue<Action> s_Pending = new Queue<Action>();
        static Vector3 s_MousePosition;
        static Vector3 s_FramePreviousMouse;
        static bool s_TouchEnded;

        public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;
        public static bool touchSupported { get { return true; } }
        /// <summary>
        /// Always false here; Unity reports whether a mouse device is present.
        /// </summary>
        public static bool mousePresent { get { return false; } }
        /// <summary>
        /// Always zero here; Unity gives the scroll wheel's movement for the frame.
        /// </summary>
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        /// <summary>
        /// Always empty here; Unity gives the characters typed during the frame.
        /// </summary>
        public static string inputString { get { return ""; } }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyOf(name)); }
        /// <summary>
        /// Every button and axis reads false or zero here, with no lookup; Unity reads them from
        /// the Input Manager and throws ArgumentException for a name that is not set up.
        /// </summary>
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }

        public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return s_Held.Contains(KeyCode.Mouse0) || s_TouchEnded ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            TouchPhase phase;
            if (s_Down.Contains(KeyCode.Mouse0)) phase = TouchPhase.Began;
            else if (s_TouchEnded) phase = TouchPhase.Ended;
            else phase = s_MousePosition != s_FramePreviousMouse ? TouchPhase.Moved : TouchPhase.Stationary;
            Vector2 delta = phase == TouchPhase.Began ? Vector2.zero : (Vector2)(s_MousePosition - s_FramePreviousMouse);
            return new Touch { fingerId = 0, position = s_MousePosition, rawPosition = s_MousePosition, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
        }

        public static Touch[] touches
        {
            get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; }
        }

        /// <summary>
        /// An unknown name here gives KeyCode.None and so reads as not pressed; Unity throws
        /// ArgumentException for a key name it does not know.
        /// </summary>
        static KeyCode KeyOf(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Replace(" ", "");
            if (n.Length == 1 && char.IsDigit(n[0])) n = "Alpha" + n;
            KeyCode k;
            return Enum.TryParse(n, true, out k) ? k : KeyCode.None;
        }

        // Stand-in feed: the console queues changes; each takes effect at the start of the next frame.

        /// <summary>Queues a change of input state for the next frame.</summary>
        public static void Queue(Action change) { s_Pending.Enqueue(change); }

        public static void PressKey(KeyCode key) { if (s_Held.Add(key)) s_Down.Add(key); }

        public static void ReleaseKey(KeyCode key)
        {
            if (s_Held.Remove(key))
            {
                s_Up.Add(key);
                if (key == KeyCode.Mouse0) s_TouchEnded = true;
            }
        }

        public static void MoveMouse(Vector3 position) { s_MousePosition = position; }

        internal static void BeginFrame()
        {
            if (s_Pending.Count > 0) s_Pending.Dequeue()();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_TouchEnded = false;
            s_FramePreviousMouse = s_MousePosition;
        }

        /// <summary>True while queued input changes are waiting for frames.</summary>
        public static bool HasPending { get { return s_Pending.Count > 0; } }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Pending.Clear();
            s_MousePosition = Vector3.zero;
            s_FramePreviousMouse = Vector3.zero;
            s_TouchEnded = false;
            deviceOrientation = DeviceOrientation.Portrait;
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290,
        F10 = 291, F11 = 292, F12 = 293, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }
}
