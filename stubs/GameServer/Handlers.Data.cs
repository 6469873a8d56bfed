// Stand-in for the Disco Panda game server: game data (the legacy score tables, the base sheets' hashes and contents) and the asset bundle CDN.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameServer
{
	public sealed partial class Server
	{
		private void AddDataRoutes()
		{
			Add("/gamedata/pushkakaomessage/", c => J("status", "success_gamedata_pushkakaomessage", "push_obnenix_messages",
				Data.Rows("PushObnenixMessage").Select(r => (object)J("id", BaseData.Int(r, 0), "title", r[1], "text1", r[1], "text2", r[2], "text3", r[3])).ToList()), false);
			Add("/gamedata/chainscore/", c => J("status", "success_gamedata_chainscore", "chain_scores",
				Data.Rows("ChainScore").Select(r => (object)J("num_chain", BaseData.Int(r, 0), "basic_score", BaseData.Int(r, 1))).ToList()), false);
			Add("/gamedata/perfectbonus/", c => J("status", "success_gamedata_perfectbonus", "perfect_bonuses",
				Data.Rows("PerfectBonus").Select(r => (object)J("num", BaseData.Int(r, 0), "score", BaseData.Int(r, 1))).ToList()), false);
			Add("/gamedata/feverpatternperfectscore/", c => J("status", "success_gamedata_feverpatternperfectscore", "perfect_scores",
				Data.Rows("FeverPatternPerfectScore").Select(r => (object)J("id", BaseData.Int(r, 0), "perfect_score", BaseData.Int(r, 1))).ToList()), false);
			// The base sheets the server was given (none without a data folder): their SHA-1, then each one's bytes as stored.
			Add("/gamedata/sheet/hash/", c => J("status", "success_gamedata_sheet_hash", "assetbundle_version", AssetBundleVersion, "hash_list",
				Data.Sheets.Select(s => (object)J("sheet_name", s.Key, "sha_1_digest", BaseData.Sha1(s.Value))).ToList()), false);
			Add("/gamedata/sheet/", c =>
			{
				byte[] bytes;
				return Data.Sheets.TryGetValue(c.Get("sheet_name"), out bytes) ? bytes : null;
			}, false);
		}

		// Asset bundle files: "android_<name>.<version>" (the core list is "android_bundlecore.<version>").
		private static bool IsCdnPath(string path)
		{
			string file = path.Substring(path.LastIndexOf('/') + 1);
			return file.StartsWith("android_", StringComparison.Ordinal);
		}

		// The asset bundles' version as a whole (told with the sheet hashes), and each bundle's name and version.
		public string AssetBundleVersion = "1";
		public readonly Dictionary<string, string> AssetBundles = new Dictionary<string, string> { { "common", "1" } };

		// The core list of the current version, as the saved fields of an AssetBundleCore; a listed bundle is a
		// placeholder (the Unity stand-in keeps its bytes as one text asset); anything else is not found.
		private object Bundle(Call c)
		{
			string file = c.Path.Substring(c.Path.LastIndexOf('/') + 1);
			if (file == "android_bundlecore." + AssetBundleVersion)
				return Encoding.UTF8.GetBytes(System.Text.Json.JsonSerializer.Serialize(J("type", "AssetBundleCore", "BundleNames", AssetBundles.Keys.ToList(), "BundleVersions", AssetBundles.Values.ToList())));
			foreach (KeyValuePair<string, string> bundle in AssetBundles)
			{
				if (file == "android_" + bundle.Key + "." + bundle.Value)
					return Encoding.UTF8.GetBytes("bundle " + file);
			}
			return null;
		}
	}
}
