// Stand-in for the Unity engine (UnityEngine): Renderer, what draws a GameObject (an enabled flag and its materials; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_SharedMaterial;
		private Material m_Instance;
		// Instance ID of the renderer that made m_Instance: a copied renderer (Instantiate) makes its own.
		private int m_InstanceOwnerID;
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; }
		}

		// As in Unity, reading gives this renderer its own copy of the shared material (a new blank one if it has none).
		public Material material
		{
			get
			{
				if (m_Instance == null || m_Instance != m_SharedMaterial || m_InstanceOwnerID != GetInstanceID())
				{
					if (m_SharedMaterial == null)
						m_Instance = new Material(Shader.Find("Diffuse"));
					else
					{
						m_Instance = new Material(m_SharedMaterial);
						m_Instance.name = m_SharedMaterial.name + " (Instance)";
					}
					m_SharedMaterial = m_Instance;
					m_InstanceOwnerID = GetInstanceID();
				}
				return m_Instance;
			}
			set { m_SharedMaterial = value; }
		}

		public int sortingLayerID { get; set; }

		public int sortingOrder { get; set; }
	}
}
