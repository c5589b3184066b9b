// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): Mesh, MeshFilter and the renderers; they keep their values and draw nothing.
namespace UnityEngine {
    public sealed class Mesh : Object { }

    public sealed class MeshFilter : Component {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>No material is copied per renderer here: materials and sharedMaterials are the same ones.</summary>
    public class Renderer : Component {
        Material[] _materials = new Material[0];
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        public Material sharedMaterial {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length > 0) _materials[0] = value; else _materials = new[] { value }; }
        }
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }
}
namespace UnityEngine.Rendering {
    /// <summary>The project only imports this namespace (LocalTutorialFrameBaseStepInfo.cs); one of its Unity types.</summary>
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
