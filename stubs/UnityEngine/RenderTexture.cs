// Stand-in for the Unity engine (UnityEngine): RenderTexture, an off-screen target (a size; nothing is drawn into it).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
			name = "";
		}

		public RenderTexture(int width, int height, int depth)
			: this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		// The target that ReadPixels reads from (null = the screen).
		public static RenderTexture active { get; set; }

		public int depth { get; set; }

		public RenderTextureFormat format { get; set; }
	}
}
