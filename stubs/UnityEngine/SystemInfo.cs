// Stand-in for the Unity engine (UnityEngine): SystemInfo, the device's identity (one id per persistentDataPath, kept in a file there).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (File.Exists(file))
				{
					string id = File.ReadAllText(file).Trim();
					if (id.Length > 0)
						return id;
				}
				string created = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, created);
				return created;
			}
		}
	}
}
