/*
 * Sends a finished PvP match to the game server and turns the server's PvP answers into tables for
 * the callers. SendPvPResult builds a GET query from the match data and takes the next sequence
 * number under thisLock. It passes that number to CallRestAPIByHTTP and also returns it. The
 * parsers read the decoded status and copy the needed fields into a new Hashtable. For a failure
 * status they add a short errorCode made by CompressErrorCode. User and dummy info share one
 * parser, and the Unix-time helpers only forward to LCTimeHelper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class RestAPI : MonoBehaviour
{
	#region error code

	/// <summary>
	/// 서버가 보낸 실패 status 를 유저에게 보여줄 짧은 에러코드로 줄인다.
	/// '_' 로 나뉜 단어마다 첫 글자, 마지막 단어는 앞 세 글자를 대문자로 (failed_coin → FCOI, on_maintenance → OMAI).
	/// </summary>
	public string CompressErrorCode (string status)
	{
		// A null or empty status gives an empty code instead of reaching Split.
		if (string.IsNullOrEmpty (status))
			return string.Empty;

		// RemoveEmptyEntries drops the empty pieces left by doubled, leading or trailing
		// underscores, so every word has at least one character and Substring cannot fail; "a__b_"
		// gives words a and b and the code "AB", and a status of only underscores gives an empty
		// code.
		string[] words = status.Split (new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
		StringBuilder code = new StringBuilder ();

		for (int i = 0; i < words.Length; i++) {
			// Every word but the last gives its first letter; the last gives up to three letters,
			// with Math.Min keeping shorter words whole: failed_auth gives f + aut, so FAUT.
			if (i < words.Length - 1)
				code.Append (words [i].Substring (0, 1));
			else
				code.Append (words [i].Substring (0, Math.Min (3, words [i].Length)));
		}

		return code.ToString ().ToUpper ();
	}

	#endregion

	#region unix time

	/// <summary>
	/// Both converters only forward to WELROFEN.LCTimeHelper, so the epoch and units are whatever
	/// it uses.
	/// </summary>
	public static double ConvertToUnixTimestamp (DateTime date)
	{
		return WELROFEN.LCTimeHelper.ConvertToUnixTimestamp (date);
	}

	public static DateTime ConvertFromUnixTimestamp (double timestamp)
	{
		return WELROFEN.LCTimeHelper.ConvertFromUnixTimestamp (timestamp);
	}

	#endregion

	#region pvp

	/// <summary>
	/// PvP 결과를 게임서버에 보낸다. (PvP 서버가 게임이 끝났을 때 부른다)
	/// </summary>
	/// <param name="userId">결과를 보내는 유저 (이긴 쪽)</param>
	/// <param name="rivalId">상대 유저 (AI 면 더미 아이디)</param>
	/// <param name="win">userId 의 승 수</param>
	/// <param name="lose">userId 의 패 수</param>
	/// <param name="draw">무승부 수</param>
	/// <param name="dummy">AI 더미인 쪽 ("rival" / "none")</param>
	/// <param name="consumedItems">userId 가 사용한 아이템</param>
	/// <param name="rivalConsumedItems">상대가 사용한 아이템</param>
	public int SendPvPResult (RestAPIReturnCallback callback, string userId, string rivalId, int win, int lose, int draw, string dummy, List<int> consumedItems, List<int> rivalConsumedItems)
	{
		int thisSequenceNumber;

		// The counter is raised inside the lock, so concurrent callers each get their own number.
		lock (thisLock) {
			thisSequenceNumber = ++sequenceNumber;
		}

		// In debug mode no request is sent and nothing here calls the callback, but a fresh
		// sequence number is still returned.
		if (!this._isDebugMode) {
			//Headers
			Hashtable headerTable = new Hashtable ();

			//Posts
			Hashtable postTable = new Hashtable ();

			// The header and post tables stay empty, because all the data travels in the query
			// string of the GET request.
			StringBuilder sb = new StringBuilder ();

			// The query starts with '?' and is appended after the path's trailing slash, so the
			// URL ends like /pvp/game/complete/?pid=...&rid=....
			sb.Append ("?pid=" + userId);
			sb.Append ("&rid=" + rivalId);
			sb.Append ("&win=" + win);
			sb.Append ("&lose=" + lose);
			sb.Append ("&draw=" + draw);
			sb.Append ("&dummy=" + dummy);

			// The piid key is repeated once per consumed item, so [3, 3, 5] gives
			// &piid=3&piid=3&piid=5; a null list adds nothing.
			if (consumedItems != null) {
				foreach (int item in consumedItems) {
					sb.Append ("&piid=" + item);
				}
			}

			// The rival's items follow the same pattern under the rpiid key.
			if (rivalConsumedItems != null) {
				foreach (int item in rivalConsumedItems) {
					sb.Append ("&rpiid=" + item);
				}
			}

			// The request runs as a coroutine on this MonoBehaviour, and callback goes with
			// protocol SENDPVPRESULT and this sequence number.
			StartCoroutine (CallRestAPIByHTTP (callback,
								LC_WWW.HTTPMETHOD.GET,
								thisSequenceNumber,
								this.target + @"/pvp/game/complete/" + sb.ToString (),
								RestAPIProtocol.SENDPVPRESULT,
								headerTable, postTable));
		}

		return thisSequenceNumber;
	}

	/// <summary>
	/// PvP 결과. PvP 서버가 이 테이블을 JSON 으로 두 클라이언트에 그대로 넘기고 (PvPServerData.RestAPICallback),
	/// 클라이언트는 서버의 status 문자열과 scores_robbed / player / rival 을 읽는다 (PvPMgrOwner.ReceiveResult).
	/// </summary>
	public Hashtable ParsingPVPResult (ref Hashtable datas)
	{
		Hashtable returnData = new Hashtable ();

		// A missing or empty status returns an empty table with no status key at all.
		if (datas ["status"] != null && datas ["status"].ToString () != string.Empty) {
			// The status is kept here as the raw server string, unlike SubParsingPVPInfoResult,
			// which maps it to STATUS values.
			returnData.Add ("status", datas ["status"].ToString ());

			// Only this exact status copies the result fields, as the server's objects; any other
			// status gets an errorCode instead, for example failed_game gives FGAM.
			if (datas ["status"].ToString () == "success_game_complete_pvp") {
				returnData.Add ("scores_robbed", datas ["scores_robbed"]);
				returnData.Add ("player", datas ["player"]);
				returnData.Add ("rival", datas ["rival"]);
			} else {
				returnData.Add ("errorCode", CompressErrorCode (datas ["status"].ToString ()));
			}
		}

		return returnData;
	}

	public Hashtable ParsingPVPUserInfo (ref Hashtable datas)
	{
		// The user and dummy answers share one parser and differ only in the success status string
		// they expect.
		return SubParsingPVPInfoResult (ref datas, "success_pvp_userinfo");
	}

	public Hashtable ParsingPVPDummyInfo (ref Hashtable datas)
	{
		return SubParsingPVPInfoResult (ref datas, "success_pvp_dummyinfo");
	}

	Hashtable SubParsingPVPInfoResult (ref Hashtable datas, string successStatus)
	{
		Hashtable returnData = new Hashtable ();

		// A missing or empty status is a plain Fail, with no errorCode.
		if (datas ["status"] != null && datas ["status"].ToString () != string.Empty) {
			if (datas ["status"].ToString () == successStatus) {
				returnData.Add ("status", STATUS.Success);

				// userInfo is added only when the user entry is present and non-empty, so a
				// success answer can come back without userInfo.
				if (datas ["user"] != null && datas ["user"].ToString () != string.Empty) {
					returnData.Add ("userInfo", SubParsingPvPUserInfo (datas ["user"] as Hashtable));
				}
			} else if (datas ["status"].ToString () == "failed_auth") {
				returnData.Add ("status", STATUS.FailedAuth);
				returnData.Add ("errorCode", CompressErrorCode (datas ["status"].ToString ()));
			} else if (datas ["status"].ToString () == "on_maintenance") {
				returnData.Add ("status", STATUS.ServerMaintenance);
				returnData.Add ("errorCode", CompressErrorCode (datas ["status"].ToString ()));
			} else {
				// Any other status is treated as Fail and carries its compressed code.
				returnData.Add ("status", STATUS.Fail);
				returnData.Add ("errorCode", CompressErrorCode (datas ["status"].ToString ()));
			}
		} else {
			returnData.Add ("status", STATUS.Fail);
		}

		return returnData;
	}

	/// <summary>
	/// PvP 에 들어가는 유저 (또는 AI 더미) 정보
	/// </summary>
	protected PvPUserInfo SubParsingPvPUserInfo (Hashtable user)
	{
		PvPUserInfo info = new PvPUserInfo ();

		// The id is required because it is read without a null check. Every other field below is
		// optional and keeps PvPUserInfo's default when it is missing or empty.
		info.Id = user ["id"].ToString ();

		if (user ["nickname"] != null && user ["nickname"].ToString () != string.Empty)
			info.NickName = user ["nickname"].ToString ();

		if (user ["clan_id"] != null && user ["clan_id"].ToString () != string.Empty)
			info.ClanId = user ["clan_id"].ToString ();

		if (user ["image_url"] != null && user ["image_url"].ToString () != string.Empty)
			info.ImageUrl = user ["image_url"].ToString ();

		if (user ["clan_img"] != null && user ["clan_img"].ToString () != string.Empty)
			info.ClanImageUrl = user ["clan_img"].ToString ();

		// The numeric fields come as strings and are parsed with int.Parse, or with float.Parse
		// for the panda's damage and health.
		if (user ["level"] != null && user ["level"].ToString () != string.Empty)
			info.Level = int.Parse (user ["level"].ToString ());

		if (user ["pvp_win"] != null && user ["pvp_win"].ToString () != string.Empty)
			info.Win = int.Parse (user ["pvp_win"].ToString ());

		if (user ["pvp_lose"] != null && user ["pvp_lose"].ToString () != string.Empty)
			info.Lose = int.Parse (user ["pvp_lose"].ToString ());

		if (user ["pvp_winning_streak"] != null && user ["pvp_winning_streak"].ToString () != string.Empty)
			info.WiningStreak = int.Parse (user ["pvp_winning_streak"].ToString ());

		if (user ["pvp_best_streak"] != null && user ["pvp_best_streak"].ToString () != string.Empty)
			info.BestStreak = int.Parse (user ["pvp_best_streak"].ToString ());

		if (user ["pvp_rating"] != null && user ["pvp_rating"].ToString () != string.Empty)
			info.Rating = int.Parse (user ["pvp_rating"].ToString ());

		// 활성화된 판다와 PvP 능력치
		if (user ["panda"] != null && user ["panda"].ToString () != string.Empty) {
			// The panda entry is cast with as, and its id is read unchecked, just like the user's
			// id.
			Hashtable panda = user ["panda"] as Hashtable;

			info.ActivatedPandaId = panda ["id"].ToString ();

			if (panda ["level"] != null && panda ["level"].ToString () != string.Empty)
				info.PandaLevel = int.Parse (panda ["level"].ToString ());

			if (panda ["attack_damage"] != null && panda ["attack_damage"].ToString () != string.Empty)
				info.AttackDamage = float.Parse (panda ["attack_damage"].ToString ());

			if (panda ["fever_damage"] != null && panda ["fever_damage"].ToString () != string.Empty)
				info.FeverDamage = float.Parse (panda ["fever_damage"].ToString ());

			if (panda ["health"] != null && panda ["health"].ToString () != string.Empty)
				info.Health = float.Parse (panda ["health"].ToString ());
		}

		// 보유 펫과 그 레벨
		if (user ["items"] != null && user ["items"].ToString () != string.Empty) {
			// items is read as an ArrayList of tables, each needing both id and level. HasPet and
			// HasPetLevel are parallel arrays, where index i holds one pet's id and its level.
			ArrayList items = user ["items"] as ArrayList;

			info.HasPet = new string[items.Count];
			info.HasPetLevel = new int[items.Count];

			for (int i = 0; i < items.Count; i++) {
				Hashtable item = items [i] as Hashtable;
				info.HasPet [i] = item ["id"].ToString ();
				info.HasPetLevel [i] = int.Parse (item ["level"].ToString ());
			}
		}

		return info;
	}

	#endregion

	#region panda skin info

	/// <summary>
	/// 스킨은 그 자체로 판다 정보를 가지고, panda_id 의 판다에 속한다.
	/// </summary>
	protected PANDASKININFO SubParsingPandaSkinInfo (Hashtable skinInfo)
	{
		PANDASKININFO info = new PANDASKININFO ();

		// SubParsingPandaInfo first fills the skin's inherited PANDAINFO fields. The owner id is
		// added afterwards, and without panda_id, pandaID keeps its default.
		SubParsingPandaInfo (skinInfo, info);

		if (skinInfo ["panda_id"] != null && skinInfo ["panda_id"].ToString () != string.Empty)
			info.pandaID = skinInfo ["panda_id"].ToString ();

		return info;
	}

	#endregion
}
