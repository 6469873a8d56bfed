// Stand-in for the Unity engine (UnityEngine): Texture, the base of image assets (a size, no pixels on a GPU).
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } }

		public virtual int height { get { return m_Height; } }
	}
}
