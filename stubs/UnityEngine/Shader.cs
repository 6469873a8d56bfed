// Stand-in for the Unity engine (UnityEngine): Shader, known by name only (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		// Every name is found: the same Shader object is handed out for the same name.
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader shader;
			if (!found.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				found[name] = shader;
			}
			return shader;
		}
	}
}
