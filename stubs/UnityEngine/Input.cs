// Stand-in for the Unity engine: Input, fed by EngineHost.SetKey/SetButton/SetAxis/SetMousePosition/SetTouch/SetAcceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // A finger goes down (Began), moves (Moved), stays (Stationary) or lifts (Ended) at a position.
        internal static void SetTouch(int id, Vector2 position, TouchPhase phase)
        {
            int i = touches.FindIndex(t => t.fingerId == id);
            Touch touch = new Touch { fingerId = id, position = position, phase = phase };
            if (i < 0) touches.Add(touch);
            else touches[i] = touch;
        }

        internal static void Set(string name, bool down)
        {
            if (down && held.Add(name)) pressed.Add(name);
            else if (!down) held.Remove(name);
        }
        internal static void EndFrame()
        {
            pressed.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
        }
        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); axes.Clear(); touches.Clear();
            mousePosition = acceleration = Vector3.zero;
            multiTouchEnabled = false;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString()); }
        /// <summary>
        /// A button that was never set gives false in this stub, unlike Unity, which throws an
        /// ArgumentException for a button name not defined in its input settings.
        /// </summary>
        public static bool GetButton(string name) { return held.Contains("button:" + name); }
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not defined in its input settings.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
    }
}
