// Stand-in for the Unity engine (UnityEngine): WWW, real HTTP GET/POST (and file:// reads) on a background task; host names mapped by the WWW_HOSTS setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		private readonly string m_Url;
		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private readonly Task m_Task;

		// Filled in by the background task; shown once published at a frame start.
		private byte[] m_ResultBytes;
		private string m_ResultError;
		private Dictionary<string, string> m_ResultHeaders = new Dictionary<string, string>();
		private volatile bool m_Published;
		private AssetBundle m_AssetBundle;

		public WWW(string url)
			: this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData)
			: this(url, postData ?? new byte[0], "application/x-www-form-urlencoded")
		{
		}

		public WWW(string url, WWWForm form)
			: this(url, form.data, "application/x-www-form-urlencoded")
		{
		}

		private WWW(string url, byte[] postData, string contentType)
		{
			m_Url = url;
			m_Task = Task.Run(() => Fetch(url, postData, contentType, m_Cancel.Token));
			Engine.AddPendingWWW(this);
		}

		public string url { get { return m_Url; } }

		public bool isDone { get { return m_Published; } }

		public float progress { get { return m_Published ? 1f : 0f; } }

		// Null when the request succeeded.
		public string error { get { return m_Published ? m_ResultError : null; } }

		public byte[] bytes { get { return m_Published && m_ResultBytes != null ? m_ResultBytes : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		// Header names in upper case, and STATUS with the status line.
		public Dictionary<string, string> responseHeaders
		{
			get { return m_Published ? m_ResultHeaders : new Dictionary<string, string>(); }
		}

		// A new texture sized from the downloaded PNG (blank when the bytes are not one).
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		// The bundle format is not read: the bundle holds the downloaded bytes as one TextAsset, except a bundle saved
		// as one JSON object {"type": "<script class>", "<field>": value, ...}, whose main asset is an object of that
		// class with those fields (as Unity rebuilds a script's object from its saved fields).
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Published || m_ResultError != null)
					return null;
				if (m_AssetBundle == null)
				{
					string bundleName = Path.GetFileNameWithoutExtension(new Uri(m_Url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(m_Url).AbsolutePath : m_Url);
					Object data = ScriptAsset(text) ?? new TextAsset(bundleName, bytes);
					m_AssetBundle = new AssetBundle(bundleName, data, new Object[] { data });
				}
				return m_AssetBundle;
			}
		}

		private static Object ScriptAsset(string json)
		{
			System.Collections.Hashtable saved = json.StartsWith("{", StringComparison.Ordinal) ? JSON.JsonDecode(json) as System.Collections.Hashtable : null;
			if (saved == null || !(saved["type"] is string))
				return null;
			Type type = null;
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				type = type ?? assembly.GetType((string)saved["type"]);
			if (type == null || !typeof(Object).IsAssignableFrom(type))
				return null;
			Object asset = (Object)Activator.CreateInstance(type);
			foreach (System.Collections.DictionaryEntry entry in saved)
			{
				System.Reflection.FieldInfo field = type.GetField((string)entry.Key);
				if (field == null)
					continue;
				if (entry.Value is System.Collections.ArrayList items && typeof(System.Collections.IList).IsAssignableFrom(field.FieldType))
				{
					Type itemType = field.FieldType.IsGenericType ? field.FieldType.GetGenericArguments()[0] : typeof(object);
					System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(field.FieldType);
					foreach (object item in items)
						list.Add(Convert.ChangeType(item, itemType, System.Globalization.CultureInfo.InvariantCulture));
					field.SetValue(asset, list);
				}
				else
				{
					field.SetValue(asset, Convert.ChangeType(entry.Value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return asset;
		}

		public void Dispose()
		{
			if (!m_Task.IsCompleted)
				m_Cancel.Cancel();
			Engine.RemovePendingWWW(this);
		}

		// Space becomes '+', other reserved characters %XX.
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		// --- Engine side ---

		// Waits (up to the client's timeout) for the request, then shows its result.
		internal void WaitAndPublish()
		{
			try
			{
				m_Task.Wait(TimeSpan.FromSeconds(35));
			}
			catch (AggregateException)
			{
			}
			if (!m_Task.IsCompleted && m_ResultError == null)
				m_ResultError = "Request timeout";
			m_Published = true;
		}

		private async Task Fetch(string url, byte[] postData, string contentType, CancellationToken cancel)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.Scheme == "file")
				{
					string path = uri.LocalPath;
					if (File.Exists(path))
						m_ResultBytes = File.ReadAllBytes(path);
					else
						m_ResultError = "Couldn't open file " + path;
					return;
				}
				Uri target = MapHost(uri);
				if (target == null)
				{
					m_ResultError = "Couldn't resolve host '" + uri.Host + "'";
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage response = await s_Client.SendAsync(request, cancel).ConfigureAwait(false))
				{
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_ResultHeaders = headers;
					m_ResultBytes = await response.Content.ReadAsByteArrayAsync(cancel).ConfigureAwait(false);
					if ((int)response.StatusCode >= 400)
						m_ResultError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException)
			{
				m_ResultError = "Request aborted";
			}
			catch (Exception e)
			{
				m_ResultError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		// WWW_HOSTS="name=127.0.0.1:port,name2=127.0.0.1:port2": the named hosts go to those addresses over http.
		// Loopback addresses are reached as they are; any other host is unreachable.
		private static Uri MapHost(Uri uri)
		{
			string map = Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "";
			foreach (string entry in map.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0)
					continue;
				if (!string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
					continue;
				UriBuilder b = new UriBuilder(uri);
				b.Scheme = "http";
				string address = entry.Substring(eq + 1).Trim();
				int colon = address.LastIndexOf(':');
				if (colon > 0)
				{
					b.Host = address.Substring(0, colon);
					b.Port = int.Parse(address.Substring(colon + 1));
				}
				else
				{
					b.Host = address;
					b.Port = 80;
				}
				return b.Uri;
			}
			if (uri.IsLoopback)
				return uri;
			return null;
		}
	}
}
