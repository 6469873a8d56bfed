// Stand-in for the Unity engine (UnityEngine): GUIText, screen-space text (its text and material are kept; nothing is drawn).
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		private Material m_Material;

		public string text { get; set; }

		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material(Shader.Find("GUI/Text Shader"));
				return m_Material;
			}
			set { m_Material = value; }
		}
	}
}
