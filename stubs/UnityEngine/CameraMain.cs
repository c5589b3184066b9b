// Stand-in for the Unity engine (UnityEngine): Camera.main (the rest of Camera is in Camera.cs).
using System.Linq;
namespace UnityEngine {
    public sealed partial class Camera : Behaviour {
        /// <summary>The first enabled camera tagged "MainCamera" in the active scene objects; null when there is none.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }
}
