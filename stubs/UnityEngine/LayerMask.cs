// Stand-in for the Unity engine (UnityEngine): LayerMask, a set of layers; the built-in layers plus the game's UI layers.
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "IngameUI" };

		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// -1 for a name that is not a layer.
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_Names.Length; i++)
			{
				if (s_Names[i].Length > 0 && s_Names[i] == layerName)
					return i;
			}
			return -1;
		}
	}
}
