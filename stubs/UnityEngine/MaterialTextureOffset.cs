// Stand-in for the Unity engine (UnityEngine): a Material's texture offsets, kept per shader property.
using System.Collections.Generic;
namespace UnityEngine {
    public partial class Material {
        readonly Dictionary<string, Vector2> _textureOffsets = new Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) { return _textureOffsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { _textureOffsets[name] = value; }
    }
}
