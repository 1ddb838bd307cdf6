// Stand-in of UnityEngine.Input (Unity engine) and the host's input feed: keys, mouse, and the project's Input Manager axes.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Input
    {
        // The project's Input Manager settings: keyboard axes (negative keys | positive keys) and buttons. Joystick axes are absent and read 0.
        static readonly Dictionary<string, (KeyCode[] neg, KeyCode[] pos)> axes = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            ["Horizontal"] = (new[] { KeyCode.A, KeyCode.LeftArrow }, new[] { KeyCode.D, KeyCode.RightArrow }),
            ["Vertical"] = (new[] { KeyCode.S, KeyCode.DownArrow }, new[] { KeyCode.W, KeyCode.UpArrow }),
            ["Second_Horizontal"] = (new[] { KeyCode.LeftArrow }, new[] { KeyCode.RightArrow }),
            ["Second_Vertical"] = (new[] { KeyCode.DownArrow }, new[] { KeyCode.UpArrow }),
            ["HorizontalCamera"] = (new[] { KeyCode.LeftArrow }, new[] { KeyCode.RightArrow }),
            ["VerticalCamera"] = (new[] { KeyCode.DownArrow }, new[] { KeyCode.UpArrow }),
            ["C_Key"] = (new KeyCode[0], new[] { KeyCode.C }),
            ["Q_Key"] = (new KeyCode[0], new[] { KeyCode.Q }),
            ["LeftShift"] = (new KeyCode[0], new[] { KeyCode.LeftShift }),
            ["Submit"] = (new KeyCode[0], new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space }),
            ["Cancel"] = (new KeyCode[0], new[] { KeyCode.Escape }),
            ["Jump"] = (new KeyCode[0], new[] { KeyCode.Space }),
            ["Fire1"] = (new KeyCode[0], new[] { KeyCode.LeftControl, KeyCode.Mouse0 }),
            ["Fire2"] = (new KeyCode[0], new[] { KeyCode.LeftAlt, KeyCode.Mouse1 }),
            ["Fire3"] = (new KeyCode[0], new[] { KeyCode.LeftShift, KeyCode.Mouse2 }),
        };

        public static Vector3 mousePosition => InputFeed.MousePosition;
        public static Vector2 mouseScrollDelta => new Vector2(0f, InputFeed.scroll);
        public static bool mousePresent => true;
        public static bool anyKey => InputFeed.held.Count > 0;
        public static bool anyKeyDown => InputFeed.down.Count > 0;
        public static string inputString => InputFeed.typed;
        /// <summary>
        /// Always empty in this stub; Unity reports the text an IME is still composing.
        /// </summary>
        public static string compositionString => "";
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static int touchCount => 0;
        public static bool GetKey(KeyCode k) => InputFeed.held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => InputFeed.down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => InputFeed.up.Contains(k);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static string[] GetJoystickNames() => new string[0];
        public static void ResetInputAxes() => InputFeed.ResetAxes();
        /// <summary>
        /// GetAxis returns the raw value here, so it jumps straight between -1, 0 and 1. Unity's
        /// GetAxis eases toward the target using each axis's gravity and sensitivity settings.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static float GetAxisRaw(string name)
        {
            switch (name)
            {
                case "Mouse X": return InputFeed.mouseX;
                case "Mouse Y": return InputFeed.mouseY;
                case "Mouse ScrollWheel": return InputFeed.scroll;
            }
            // An axis name not in the table gives 0 in this stub, unlike Unity, which throws an
            // ArgumentException for an axis that is not set up.
            if (!axes.TryGetValue(name, out var a)) return 0f;
            float v = 0f;
            foreach (var k in a.pos) if (GetKey(k)) { v += 1f; break; }
            foreach (var k in a.neg) if (GetKey(k)) { v -= 1f; break; }
            return v;
        }
        /// <summary>
        /// A button name not in the table gives false here, whereas Unity throws an
        /// ArgumentException for an undefined button.
        /// </summary>
        static bool Any(string name, Func<KeyCode, bool> f) { if (axes.TryGetValue(name, out var a)) { foreach (var k in a.pos) if (f(k)) return true; foreach (var k in a.neg) if (f(k)) return true; } return false; }
        public static bool GetButton(string name) => Any(name, GetKey);
        public static bool GetButtonDown(string name) => Any(name, GetKeyDown);
        public static bool GetButtonUp(string name) => Any(name, GetKeyUp);

        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            ["backspace"] = KeyCode.Backspace, ["tab"] = KeyCode.Tab, ["clear"] = KeyCode.Clear, ["return"] = KeyCode.Return, ["pause"] = KeyCode.Pause,
            ["escape"] = KeyCode.Escape, ["space"] = KeyCode.Space, ["delete"] = KeyCode.Delete, ["enter"] = KeyCode.KeypadEnter, ["equals"] = KeyCode.KeypadEquals,
            ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["right"] = KeyCode.RightArrow, ["left"] = KeyCode.LeftArrow,
            ["insert"] = KeyCode.Insert, ["home"] = KeyCode.Home, ["end"] = KeyCode.End, ["page up"] = KeyCode.PageUp, ["page down"] = KeyCode.PageDown,
            ["numlock"] = KeyCode.Numlock, ["caps lock"] = KeyCode.CapsLock, ["scroll lock"] = KeyCode.ScrollLock,
            ["right shift"] = KeyCode.RightShift, ["left shift"] = KeyCode.LeftShift, ["right ctrl"] = KeyCode.RightControl, ["left ctrl"] = KeyCode.LeftControl,
            ["right alt"] = KeyCode.RightAlt, ["left alt"] = KeyCode.LeftAlt, ["right cmd"] = KeyCode.RightCommand, ["left cmd"] = KeyCode.LeftCommand,
            ["left super"] = KeyCode.LeftWindows, ["right super"] = KeyCode.RightWindows, ["alt gr"] = KeyCode.AltGr, ["help"] = KeyCode.Help,
            ["print screen"] = KeyCode.Print, ["sys req"] = KeyCode.SysReq, ["break"] = KeyCode.Break, ["menu"] = KeyCode.Menu,
            ["[.]"] = KeyCode.KeypadPeriod, ["[/]"] = KeyCode.KeypadDivide, ["[*]"] = KeyCode.KeypadMultiply, ["[-]"] = KeyCode.KeypadMinus, ["[+]"] = KeyCode.KeypadPlus,
        };
        internal static KeyCode KeyFromName(string name)
        {
            var n = name.ToLowerInvariant();
            if (names.TryGetValue(n, out var k)) return k;
            if (n.Length == 1)
            {
                char c = n[0];
                if (c >= 'a' && c <= 'z' || c >= '0' && c <= '9' || c > ' ' && c < 'a') return (KeyCode)c;
            }
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
            if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int m)) return KeyCode.Mouse0 + m;
            if (n.StartsWith("joystick button ") && int.TryParse(n.Substring(16), out int j)) return KeyCode.JoystickButton0 + j;
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }
    }

    public enum IMECompositionMode { Auto, On, Off }
}

namespace UnityEngine.StandIn
{
    public static class InputFeed
    {
        public static Vector3 MousePosition;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static float mouseX, mouseY, scroll;
        internal static string typed = "";
        static readonly List<Action> pending = new List<Action>();
        static readonly List<KeyCode> releaseNext = new List<KeyCode>(), releasing = new List<KeyCode>();
        static float pendingMouseX, pendingMouseY, pendingScroll;
        static string pendingTyped = "";

        public static void Press(KeyCode key) => pending.Add(() => { Down(key); releaseNext.Add(key); });
        public static void Hold(KeyCode key) => pending.Add(() => Down(key));
        public static void Release(KeyCode key) => pending.Add(() => Up(key));
        public static void MouseMove(float dx, float dy) { pendingMouseX += dx; pendingMouseY += dy; }
        public static void Scroll(float amount) => pendingScroll += amount;
        public static void MouseButton(int button, bool down) => pending.Add(() => { if (down) Down(KeyCode.Mouse0 + button); else Up(KeyCode.Mouse0 + button); });
        public static void Type(string text) => pendingTyped += text;

        static void Down(KeyCode k)
        {
            if (!held.Add(k)) return;
            down.Add(k);
            bool shift = held.Contains(KeyCode.LeftShift) || held.Contains(KeyCode.RightShift);
            if (k >= KeyCode.A && k <= KeyCode.Z) typed += (char)(shift ? k - 32 : k);
            else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space) typed += (char)k;
            else if (k == KeyCode.Return || k == KeyCode.KeypadEnter) typed += "\n";
            else if (k == KeyCode.Backspace) typed += "\b";
        }
        static void Up(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void BeginFrame()
        {
            foreach (var k in releasing) Up(k);
            releasing.Clear();
            typed = pendingTyped; pendingTyped = "";
            var p = pending.ToArray(); pending.Clear();
            foreach (var a in p) a();
            mouseX = pendingMouseX; mouseY = pendingMouseY; scroll = pendingScroll; pendingMouseX = pendingMouseY = pendingScroll = 0f;
        }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); mouseX = mouseY = scroll = 0f; typed = "";
            releasing.AddRange(releaseNext); releaseNext.Clear();
        }
        internal static void ResetAxes() { held.Clear(); mouseX = mouseY = scroll = 0f; }
        internal static void Clear() { ResetAxes(); down.Clear(); up.Clear(); pending.Clear(); releaseNext.Clear(); releasing.Clear(); typed = pendingTyped = ""; pendingMouseX = pendingMouseY = pendingScroll = 0f; MousePosition = Vector3.zero; }
    }
}
