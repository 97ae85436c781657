// Stand-in for UnityEngine.Input, KeyCode and Touch: fed by EngineHost (keys, mouse button 0, its touch).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // host side: what holds in the next frame
        internal static readonly HashSet<KeyCode> s_HeldNext = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_PressOnce = new HashSet<KeyCode>();
        internal static bool s_MouseNext, s_MouseOnce;
        internal static Vector3 s_MousePosNext;

        // this frame
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static bool s_Mouse, s_MouseDown, s_MouseUp, s_MouseReleaseAtEnd;
        static Vector3 s_MousePos, s_MousePrev;

        internal static void Reset()
        {
            s_HeldNext.Clear(); s_PressOnce.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear();
            s_MouseNext = s_MouseOnce = s_Mouse = s_MouseDown = s_MouseUp = s_MouseReleaseAtEnd = false;
            s_MousePosNext = s_MousePos = s_MousePrev = Vector3.zero;
        }

        // at the start of a frame: the host's state becomes this frame's, with its edges
        internal static void BeginFrame()
        {
            var held = new HashSet<KeyCode>(s_HeldNext);
            held.UnionWith(s_PressOnce);
            s_PressOnce.Clear();
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in held) if (!s_Held.Contains(k)) s_Down.Add(k);
            foreach (KeyCode k in s_Held) if (!held.Contains(k)) s_Up.Add(k);
            s_Held.Clear(); s_Held.UnionWith(held);

            bool mouse = s_MouseNext || s_MouseOnce;
            s_MouseDown = mouse && !s_Mouse;
            s_MouseUp = !mouse && s_Mouse;
            s_Mouse = mouse;
            // a click goes down and comes up within its frame
            s_MouseReleaseAtEnd = s_MouseOnce && !s_MouseNext;
            if (s_MouseReleaseAtEnd) s_MouseUp = true;
            s_MouseOnce = false;
            s_MousePrev = s_MousePos;
            s_MousePos = s_MousePosNext;
        }

        internal static void EndFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            s_MouseDown = s_MouseUp = false;
            if (s_MouseReleaseAtEnd) s_Mouse = false;
            s_MouseReleaseAtEnd = false;
            s_MousePrev = s_MousePos;
        }

        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? s_Mouse : s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? s_MouseDown : s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? s_MouseUp : s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyOf(name)); }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown; } }

        /// <summary>
        /// Only the names below, single letters and single digits are known here; other names Unity
        /// accepts, such as "left alt", "f1" or "[1]", throw in this stub.
        /// </summary>
        static KeyCode KeyOf(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
            }
            if (name.Length == 1 && char.IsLetter(name[0])) return (KeyCode)char.ToLowerInvariant(name[0]);
            if (name.Length == 1 && char.IsDigit(name[0])) return (KeyCode)name[0];
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity, which
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
        public static Vector3 mousePosition { get { return s_MousePos; } }

        /// <summary>
        /// GetAxis returns the raw value with no smoothing, while Unity eases keyboard axes towards
        /// their target over several frames. The axis names are fixed here rather than taken from
        /// the project's input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                case "Mouse X": return (s_MousePos.x - s_MousePrev.x) * 0.1f;
                case "Mouse Y": return (s_MousePos.y - s_MousePrev.y) * 0.1f;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }
        static float Axis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2)
        {
            float v = 0f;
            if (s_Held.Contains(neg1) || s_Held.Contains(neg2)) v -= 1f;
            if (s_Held.Contains(pos1) || s_Held.Contains(pos2)) v += 1f;
            return v;
        }

        public static bool GetButtonDown(string buttonName) { return Button(buttonName, GetKeyDown, s_MouseDown); }
        /// <summary>
        /// Fire2 and Fire3 answer only to their keys, without the right and middle mouse buttons
        /// that Unity's default input settings add.
        /// </summary>
        static bool Button(string name, Func<KeyCode, bool> key, bool mouse)
        {
            switch (name)
            {
                case "Fire1": return mouse || key(KeyCode.LeftControl);
                case "Fire2": return key(KeyCode.LeftAlt);
                case "Fire3": return key(KeyCode.LeftShift);
                case "Jump": return key(KeyCode.Space);
                case "Submit": return key(KeyCode.Return) || key(KeyCode.KeypadEnter) || key(KeyCode.Space);
                case "Cancel": return key(KeyCode.Escape);
            }
            throw new ArgumentException("Input Button " + name + " is not setup.");
        }

        // one touch while mouse button 0 is down (and in the frame it comes up), as a phone reports it
        public static int touchCount { get { return s_Mouse || s_MouseUp ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            Vector2 pos = s_MousePos, delta = s_MousePos - s_MousePrev;
            TouchPhase phase = s_MouseDown ? TouchPhase.Began : !s_Mouse ? TouchPhase.Ended : delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            // tapCount is fixed at 1, whereas Unity counts quick repeated taps.
            return new Touch { fingerId = 0, position = pos, deltaPosition = s_MouseDown ? Vector2.zero : delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase };
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightCommand = 309, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }
}
