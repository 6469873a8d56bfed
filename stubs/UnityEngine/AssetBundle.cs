// Stand-in for the Unity engine (UnityEngine): AssetBundle, a set of loaded objects (a downloaded bundle holds no decodable assets here).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		private readonly List<Object> m_Objects = new List<Object>();
		private Object m_MainAsset;

		internal AssetBundle(string name, Object mainAsset, IEnumerable<Object> objects)
		{
			this.name = name;
			m_MainAsset = mainAsset;
			if (objects != null)
				m_Objects.AddRange(objects);
		}

		public Object mainAsset { get { return m_MainAsset; } }

		public Object[] LoadAll()
		{
			return m_Objects.ToArray();
		}

		// Unloads the bundle; with true, the objects loaded from it are destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Objects)
					DestroyImmediate(o);
			}
			m_Objects.Clear();
			m_MainAsset = null;
		}
	}
}
