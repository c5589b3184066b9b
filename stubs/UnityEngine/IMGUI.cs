// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI (GUI, GUILayout, GUIUtility). It draws nothing:
// each frame's OnGUI calls are recorded as lines, one per window with its controls (GUI.shown), and a control the host
// presses (GUI.Press) answers as clicked in the next OnGUI.
using System.Collections.Generic;
namespace UnityEngine {
    public static class GUI {
        public delegate void WindowFunction(int id);
        static readonly List<string> _pressed = new List<string>();
        static readonly List<string> _drawing = new List<string>();
        static GUI() { EngineHost.onReset += () => { _pressed.Clear(); _drawing.Clear(); shown = new string[0]; }; }

        /// <summary>Not part of the engine: the last frame's windows, each "header: controls" ("[text]" a button,
        /// "[x] text" a toggle on, "[ ] text" off, a label as its text).</summary>
        public static IReadOnlyList<string> shown { get; private set; } = new string[0];
        /// <summary>Not part of the engine: the first button or toggle with this text in the next OnGUI is clicked.</summary>
        public static void Press(string text) { _pressed.Add(text); }

        /// <summary>Nothing is drawn, so nothing is dragged.</summary>
        public static void DragWindow() { }

        internal static void BeginFrame() { _drawing.Clear(); }
        internal static void EndFrame() { shown = _drawing.ToArray(); _pressed.Clear(); }
        internal static void Draw(string control) {
            if (_drawing.Count == 0) _drawing.Add(":");
            _drawing[_drawing.Count - 1] += " " + control;
        }
        internal static void Window(string header) { _drawing.Add(header + ":"); }
        internal static bool Pressed(string text) { return _pressed.Remove(text); }
    }

    public static class GUILayout {
        /// <summary>The window function runs at once; the window stays where it was put.</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text) {
            GUI.Window(text);
            func(id);
            return screenRect;
        }
        public static bool Button(string text) {
            GUI.Draw("[" + text + "]");
            return GUI.Pressed(text);
        }
        public static bool Toggle(bool value, string text) {
            if (GUI.Pressed(text)) value = !value;
            GUI.Draw((value ? "[x] " : "[ ] ") + text);
            return value;
        }
        public static void Label(string text) { GUI.Draw(text); }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public static class GUIUtility {
        /// <summary>Nothing is drawn, so there is nothing to scale.</summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }
}
