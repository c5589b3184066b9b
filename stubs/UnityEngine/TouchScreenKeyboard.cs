// Stand-in for the Unity engine (UnityEngine): TouchScreenKeyboard, the on-screen keyboard; headless, none opens.
namespace UnityEngine {
    public class TouchScreenKeyboard {
        public bool active { get; set; }
        public bool done { get; set; }
        public string text { get; set; } = "";
    }
}
