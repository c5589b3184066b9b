// Stand-in for the Unity engine (UnityEngine): asset types that hold values and draw nothing.
namespace UnityEngine {
	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
	}

	public partial class Material : Object {
	}

	public class TextAsset : Object {
		public string text;

		public override string ToString() {
			return text;
		}
	}
}
