// Stand-in for the Unity engine (UnityEngine): TextMesh, 3D text (its settings are kept; nothing is drawn).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		private Color m_Color = Color.white;
		private float m_CharacterSize = 1f;

		public string text { get; set; }

		public TextAnchor anchor { get; set; }

		public float characterSize
		{
			get { return m_CharacterSize; }
			set { m_CharacterSize = value; }
		}

		public Font font { get; set; }

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
