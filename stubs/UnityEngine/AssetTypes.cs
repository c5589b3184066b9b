// Stand-in for the Unity engine (UnityEngine): asset types that hold values and draw nothing.
namespace UnityEngine {
	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		public TextureWrapMode wrapMode { get; set; }

		public Texture2D() { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
		}

		/// <summary>Copies nothing: there are no pixels.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply(bool updateMipmaps) { }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	/// <summary>A render target of a size; nothing is drawn into it.</summary>
	public class RenderTexture : Texture {
		/// <summary>The target ReadPixels reads from.</summary>
		public static RenderTexture active { get; set; }

		public int depth;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) {
			return new RenderTexture { width = width, height = height, depth = depthBuffer };
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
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
