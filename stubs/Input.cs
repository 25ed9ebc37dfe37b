// Stand-in for Unity's Input, KeyCode, Event, EventType and Time (not the engine); the host feeds the keys each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Space, Return, Escape, Tab, Backspace, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        UpArrow, DownArrow, LeftArrow, RightArrow, Plus, Minus, KeypadPlus, KeypadMinus,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> pressOrder = new List<(KeyCode, bool)>();
        internal static readonly List<(int frames, KeyCode key, bool press)> pending = new List<(int, KeyCode, bool)>();
        internal static Vector2 nextScroll, nextMouse;
        static Vector2 mouseMove;

        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Key(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Key(name)); }

        internal static KeyCode Key(string name)
        {
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "tab": return KeyCode.Tab;
                case "left shift": return KeyCode.LeftShift;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            return Enum.TryParse(name, true, out KeyCode key) ? key : throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetButton(string name)
        {
            switch (name)
            {
                case "Fire1": return GetKey(KeyCode.Mouse0) || GetKey(KeyCode.LeftControl);
                case "Fire2": return GetKey(KeyCode.Mouse1) || GetKey(KeyCode.LeftAlt);
                case "Jump": return GetKey(KeyCode.Space);
            }
            throw new ArgumentException("Input Button " + name + " is not setup.");
        }

        public static float GetAxis(string name)
        {
            switch (name)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return mouseMove.x;
                case "Mouse Y": return mouseMove.y;
            }
            throw new ArgumentException("Input Axis " + name + " is not setup.");
        }
        static float Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1 : 0; }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            pressOrder.Clear();
            for (int i = 0; i < pending.Count; i++)
            {
                var p = pending[i];
                if (p.frames > 0)
                {
                    pending[i] = (p.frames - 1, p.key, p.press);
                    continue;
                }
                pending.RemoveAt(i--);
                if (p.press && held.Add(p.key))
                {
                    down.Add(p.key);
                    pressOrder.Add((p.key, true));
                }
                else if (!p.press && held.Remove(p.key))
                {
                    up.Add(p.key);
                    pressOrder.Add((p.key, false));
                }
            }
            mouseScrollDelta = nextScroll;
            mouseMove = nextMouse;
            nextScroll = Vector2.zero;
            nextMouse = Vector2.zero;
        }

        internal static IEnumerable<Event> Events()
        {
            foreach (var (key, press) in pressOrder.ToArray())
            {
                bool mouse = key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6;
                EventType type = mouse ? (press ? EventType.MouseDown : EventType.MouseUp) : (press ? EventType.KeyDown : EventType.KeyUp);
                yield return new Event { type = type, isKey = !mouse, isMouse = mouse, keyCode = mouse ? KeyCode.None : key, button = mouse ? key - KeyCode.Mouse0 : 0 };
            }
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            pressOrder.Clear();
            pending.Clear();
            nextScroll = nextMouse = mouseMove = Vector2.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; internal set; }
        public bool isKey { get; internal set; }
        public bool isMouse { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        public int button { get; internal set; }
    }

    public static class Time
    {
        internal static float frameStep = 1f / 60f;
        internal static float frameDeltaTime;
        internal static bool inFixedStep;
        static float scale = 1;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Max(0, value); }
        }

        internal static void Reset()
        {
            frameStep = 1f / 60f;
            frameDeltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            scale = 1;
            inFixedStep = false;
        }
    }
}
