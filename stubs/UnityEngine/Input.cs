// Stand-in for the Unity engine (UnityEngine): Input and Screen, the pointer and the screen size as the host sets them.
namespace UnityEngine {
    public static class Input {
        static Input() { EngineHost.onReset += () => { mousePosition = Vector3.zero; pointerDown = false; }; }
        /// <summary>In pixels from the bottom-left corner of the screen; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>Not part of the engine: whether the host holds the pointer (mouse button 0) down.</summary>
        public static bool pointerDown { get; set; }
        public static bool GetMouseButton(int button) { return button == 0 && pointerDown; }
    }

    public static class Screen {
        /// <summary>A phone held upright, in pixels.</summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }
}
