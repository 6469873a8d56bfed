// Stand-in for the Disco Panda game server: one request as the handlers read it (query and form fields, repeated keys kept, the player it is for).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace GameServer
{
	public sealed class Call
	{
		private readonly Dictionary<string, List<string>> m_Fields = new Dictionary<string, List<string>>(StringComparer.Ordinal);

		public readonly string Path;
		public readonly long Now;
		public PlayerState Player;

		public Call(string path, string query, string form, long now)
		{
			Path = path;
			Now = now;
			Read(query);
			Read(form);
		}

		public string Pid { get { return Get("pid"); } }

		// The first value of a field, or "" when absent.
		public string Get(string name)
		{
			List<string> values;
			return m_Fields.TryGetValue(name, out values) && values.Count > 0 ? values[0] : string.Empty;
		}

		public bool Has(string name)
		{
			return m_Fields.ContainsKey(name);
		}

		// Every value of a repeated field (iid=1&iid=2), empty values left out.
		public List<string> GetAll(string name)
		{
			List<string> result = new List<string>();
			List<string> values;
			if (m_Fields.TryGetValue(name, out values))
			{
				foreach (string v in values)
				{
					if (v.Length > 0)
						result.Add(v);
				}
			}
			return result;
		}

		public int Int(string name, int fallback = 0)
		{
			double d;
			return double.TryParse(Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : fallback;
		}

		// "1", "true", "True" are true.
		public bool Flag(string name)
		{
			string v = Get(name);
			return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
		}

		private void Read(string encoded)
		{
			if (string.IsNullOrEmpty(encoded))
				return;
			foreach (string pair in encoded.TrimStart('?').Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
				List<string> values;
				if (!m_Fields.TryGetValue(key, out values))
					m_Fields[key] = values = new List<string>();
				values.Add(value);
			}
		}
	}
}
