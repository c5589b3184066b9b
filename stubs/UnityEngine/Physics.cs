// Stand-in for the Unity engine (UnityEngine): colliders, rays and layer masks; nothing is simulated, so no trigger
// message is sent and no ray hits anything.
using System;
namespace UnityEngine {
    public class Collider : Component {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct Ray {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics {
        /// <summary>No physics world: a ray hits nothing.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = default;
            return false;
        }
    }

    /// <summary>Only Unity's built-in layers have names here; the project's own layer names give -1 (and no bit).</summary>
    public struct LayerMask {
        static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(_names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < _names.Length ? _names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            foreach (var name in layerNames) {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
