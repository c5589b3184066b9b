// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the project only imports this namespace (ProductGUIView.cs).
namespace UnityEngine.SocialPlatforms {
    /// <summary>One of its Unity types, so that the namespace exists.</summary>
    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
}
