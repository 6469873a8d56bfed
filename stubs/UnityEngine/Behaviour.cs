// Stand-in for the Unity engine (UnityEngine): Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		// Engine bookkeeping: Awake run, Start run, OnEnable run without its OnDisable yet.
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.OnBehaviourEnabledChanged(this);
			}
		}

		internal void SetEnabledSilently(bool value)
		{
			m_Enabled = value;
		}
	}
}
