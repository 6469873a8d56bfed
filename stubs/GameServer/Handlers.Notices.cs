// Stand-in for the Disco Panda game server: what init tells every player besides the data, the company notices shown after login and the client version the store has.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		// A company notice: a picture (ImageUrl) or a text; HasCheckbox offers "not today" / "never again".
		public sealed class Notice
		{
			public string Id, Title, Description = string.Empty, ImageUrl = string.Empty;
			public bool HasCheckbox = true;
		}

		public readonly List<Notice> Notices = new List<Notice>();

		// The Android client version in the store (init's client_versions); none by default, so no update is asked for.
		public string ClientVersion;

		private List<object> NoticesJson()
		{
			return Notices.Select(n => (object)J("id", n.Id, "title", n.Title, "description", n.Description, "image_url", n.ImageUrl, "has_checkbox", n.HasCheckbox)).ToList();
		}

		private List<object> ClientVersionsJson()
		{
			return ClientVersion == null ? new List<object>() : new List<object> { J("os_type", "android", "version", ClientVersion) };
		}
	}
}
