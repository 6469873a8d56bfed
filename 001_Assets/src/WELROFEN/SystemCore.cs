using UnityEngine;

namespace WELROFEN
{
	/// <summary>
	/// Where the game keeps what it downloads (data files, event and notice images).
	/// </summary>
	public class SystemCore
	{
		private SystemCore() { }

		public static string GetAssetPath()
		{
			return Application.persistentDataPath;
		}
	}
}
