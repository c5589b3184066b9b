// Stand-in for the Unity engine (UnityEngine): Camera, Light and Gizmos; the camera projects points but renders nothing, the light lights nothing.
using System.Linq;
namespace UnityEngine {
    public sealed class Camera : Behaviour {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>Where Render draws; null for the screen.</summary>
        public RenderTexture targetTexture { get; set; }

        /// <summary>Draws nothing.</summary>
        public void Render() { }

        /// <summary>The first enabled camera tagged "MainCamera" in the active scene objects; null when there is none.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>The perspective projection: (0,0) bottom left, (1,1) top right, z the depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position) {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            if (h == 0f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(0.5f + p.x / (h * aspect) * 0.5f, 0.5f + p.y / h * 0.5f, p.z);
        }
    }

    /// <summary>A light keeps its enabled state and lights nothing.</summary>
    public sealed class Light : Behaviour { }

    /// <summary>Editor drawing: keeps its colour and draws nothing.</summary>
    public static class Gizmos {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
