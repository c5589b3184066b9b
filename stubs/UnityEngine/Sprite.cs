// Stand-in for the Unity engine (UnityEngine): Sprite, a part of a texture; it keeps its values and draws nothing.
namespace UnityEngine {
    public sealed class Sprite : Object {
        public Texture2D texture;
        public Rect rect;
    }
}
