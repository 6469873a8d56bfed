/*
 * Converts decoded server replies, held as Hashtables, into small result tables for panda, skin,
 * currency and promotion actions. Every method reads the "status" string and returns a new table
 * whose "status" key holds a STATUS value. When a failure status is present, the table also holds
 * an "errorCode" built by CompressErrorCode. On success, most methods write results into static
 * state: balances go into LCSocialPlatform.myUserInfo, and panda, promotion and debuff data go
 * into DiscoPandaGamePlatform. ParsingPandaLevelUpTicket patches the PandaList that
 * ParsingGetPandaList builds, so that list must already be loaded for the patch to take effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class RestAPI : MonoBehaviour
{

    /// <summary>
    /// Handles a reply that credits currency. Both "success_temp_get_coin" and a plain "success"
    /// count as success, and then the player's coin and cash are copied into myUserInfo. For
    /// example, status "failed_coin" returns STATUS.NotEnoughCoin with an errorCode, while status
    /// "success" returns STATUS.Success with no errorCode.
    /// </summary>
    public Hashtable ParsingTempGetCoin(ref Hashtable datas)
    {
        // The gamble result is reset before the status is examined, so it is cleared on success,
        // on failure and when the status is missing.
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();
        Hashtable parsedTable = new Hashtable();
        // A missing or empty status skips every branch and returns only STATUS.Fail with no
        // "errorCode" key, so callers must not assume errorCode is present whenever the call
        // fails.
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_temp_get_coin" || datas["status"].ToString() == "success")
            {
                parsedTable.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    // The player entry is expected to be a nested table.
                    Hashtable player = datas["player"] as Hashtable;

                    // Each balance is written only when its key is present and non-empty, so a
                    // reply that carries only coin leaves the stored cash as it was.
                    if (player["coin"] != null && !string.IsNullOrEmpty(player["coin"].ToString()))
                    {
                        // int.Parse accepts only integer text within int range and throws on
                        // anything else, in which case nothing is written for that field.
                        LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    }
                    if (player["cash"] != null && !string.IsNullOrEmpty(player["cash"].ToString()))
                    {
                        LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                // CompressErrorCode receives the raw status text, not the STATUS value chosen
                // above.
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                // Any unrecognised non-empty status lands here. Unlike the missing-status case, it
                // still carries an errorCode.
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        // The returned table always contains "status". It contains "errorCode" only on failure
        // branches that were reached with a non-empty status.
        return parsedTable;
    }

    /// <summary>
    /// Parses a cash-crediting reply the same way as ParsingTempGetCoin, except that only
    /// "success_temp_get_cash" counts as success. A plain "success" falls through to STATUS.Fail
    /// with an errorCode.
    /// </summary>
    public Hashtable ParsingTempGetCash(ref Hashtable datas)
    {
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();
        
        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_temp_get_cash")
            {
                parsedTable.Add("status", STATUS.Success);

                // The balance update is skipped entirely when the player entry is absent or empty,
                // yet the result still reports STATUS.Success.
                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    if (player["coin"] != null && !string.IsNullOrEmpty(player["coin"].ToString()))
                    {
                        LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    }
                    if (player["cash"] != null && !string.IsNullOrEmpty(player["cash"].ToString()))
                    {
                        // Logs the stored cash first and the incoming value second, so the console
                        // shows old then new.
                        Debug.Log(LCSocialPlatform.myUserInfo.cash);
                        Debug.Log(int.Parse(player["cash"].ToString()));

                        // The incoming cash is parsed again here. The value matches the one logged
                        // just above.
                        LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());

                    }
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Rebuilds three pieces of cached state from a "success_panda" reply: the panda catalogue, the
    /// startup level-to-coefficient table and the active promotion list. Pandas and promotions are
    /// each sorted ascending by orderNumber. Later calls such as ParsingPandaLevelUpTicket search
    /// the panda list by id.
    /// </summary>
    public Hashtable ParsingGetPandaList(ref Hashtable datas)
    {
        // The list is replaced before the status check. Any non-success reply therefore leaves
        // PandaList empty rather than keeping the previous catalogue.
        DiscoPandaGamePlatform.PandaList = new List<PANDAINFO>();

        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_panda")
            {
                parsedTable.Add("status", STATUS.Success);

                if (datas["pandas"] != null && datas["pandas"].ToString() != string.Empty)
                {
                    // Each element of "pandas" must be a table, because the foreach cast throws on
                    // anything else. Each element is turned into a PANDAINFO by
                    // SubParsingPandaInfo.
                    ArrayList pandaList = datas["pandas"] as ArrayList;
                    foreach (Hashtable pandaInfo in pandaList)
                    {
                        PANDAINFO panda = SubParsingPandaInfo(pandaInfo);

                        DiscoPandaGamePlatform.PandaList.Add(panda);
                    }

                    // Sorts ascending by orderNumber; for example, orders 3, 1, 2 become 1, 2, 3.
                    // List.Sort is not stable, so pandas with equal orderNumber may end up in any
                    // relative order.
                    DiscoPandaGamePlatform.PandaList.Sort(delegate(PANDAINFO x, PANDAINFO y)
                    {
                        return x.orderNumber.CompareTo(y.orderNumber);
                    });
                }
                if (datas["startup_panda"] != null && datas["startup_panda"].ToString() != string.Empty)
                {
                    // This table is cleared only when "startup_panda" is present. A reply without
                    // that key keeps the previous level entries.
                    DiscoPandaGamePlatform.startUpLevelDebuff.Clear();
                    ArrayList levelDebuffList = datas["startup_panda"] as ArrayList;
                    foreach (Hashtable levelDebuff in levelDebuffList)
                    {
                        // Level and coefficient are read without null checks, so every entry must
                        // carry both. float.Parse uses the current culture, so the coefficient's
                        // decimal separator must match it.
                        int _level = int.Parse(levelDebuff["level"].ToString());
                        float _coefficient = float.Parse(levelDebuff["coefficient"].ToString());
                        // Duplicate levels keep the first coefficient. For example, (level 2, 0.5)
                        // followed by (level 2, 0.8) leaves level 2 mapped to 0.5.
                        if (!DiscoPandaGamePlatform.startUpLevelDebuff.ContainsKey(_level))
                        {
                            DiscoPandaGamePlatform.startUpLevelDebuff.Add(_level, _coefficient);
                        }

                    }

                }

                // Unlike the debuff table, the promotion list is cleared on every success. A reply
                // without "promotion" therefore ends with an empty list.
                DiscoPandaGamePlatform.promotionList.Clear();
                if (datas["promotion"] != null && datas["promotion"].ToString() != string.Empty)
                {
                    ArrayList promotionList = datas["promotion"] as ArrayList;
                    foreach (Hashtable promotion in promotionList)
                    {
                        // Each field below is filled only when its key is present and non-empty.
                        // Absent fields keep whatever PROMOTIONINFO holds by default.
                        PROMOTIONINFO temp = new PROMOTIONINFO();

                        if (promotion["delay"] != null &&
                            !string.IsNullOrEmpty(promotion["delay"].ToString()))
                        {
                            temp.delay = int.Parse(promotion["delay"].ToString());
                        }

                        if (promotion["skin_id"] != null &&
                            !string.IsNullOrEmpty(promotion["skin_id"].ToString()))
                        {
                            temp.skinId = promotion["skin_id"].ToString();
                        }
                        if (promotion["panda_id"] != null &&
                            !string.IsNullOrEmpty(promotion["panda_id"].ToString()))
                        {
                            temp.pandaID = promotion["panda_id"].ToString();
                        }

                        if (promotion["link"] != null && !string.IsNullOrEmpty(promotion["link"].ToString()))
                        {
                            temp.imageLink = promotion["link"].ToString();
                        }
                        if (promotion["order_number"] != null &&
                            !string.IsNullOrEmpty(promotion["order_number"].ToString()))
                        {
                            temp.orderNumber = int.Parse(promotion["order_number"].ToString());
                        }

                        if (promotion["buyable"] != null &&
                            !string.IsNullOrEmpty(promotion["buyable"].ToString()))
                        {
                            // bool.Parse accepts "true" or "false" in any letter case and throws
                            // on other text such as "1".
                            temp.buyable = bool.Parse(promotion["buyable"].ToString());
                        }
                        if (promotion["start_date"] != null &&
                            !string.IsNullOrEmpty(promotion["start_date"].ToString()))
                        {
                            // The date text is split on '/' and read as month, day and year from
                            // positions 0, 1 and 2. The resulting DateTime is at midnight, and
                            // text with fewer than three parts throws.
                            string[] times = promotion["start_date"].ToString().Split('/');
                            temp.startDate = new DateTime(int.Parse(times[2]), int.Parse(times[0]), int.Parse(times[1]));
                        }
                        // The end time defaults to now, so when "end_date" is absent the end check
                        // below always passes and the promotion has no end limit.
                        DateTime endTime = DateTime.Now;
                        if (promotion["end_date"] != null &&
                            !string.IsNullOrEmpty(promotion["end_date"].ToString()))
                        {
                            string[] times = promotion["end_date"].ToString().Split('/');
                            temp.endDate = new DateTime(int.Parse(times[2]), int.Parse(times[0]), int.Parse(times[1]));
                            endTime = temp.endDate;
                        }
                        // Adding one day makes the end date inclusive. Because endDate is midnight
                        // at the start of that day, the promotion stays eligible through the whole
                        // end day and drops out at the next midnight.
                        bool bCheckTime = (DateTime.Now < endTime.AddDays(1));
                        // A promotion is kept only if it is buyable, has already started and has
                        // not passed its end. All others are dropped without any status change.
                        if (temp.buyable && DateTime.Now >= temp.startDate && bCheckTime)
                        {
                            DiscoPandaGamePlatform.promotionList.Add(temp);
                        }


                    }

                    // Kept promotions are ordered ascending by orderNumber, matching the panda
                    // ordering above.
                    DiscoPandaGamePlatform.promotionList.Sort(delegate(PROMOTIONINFO p1, PROMOTIONINFO p2) { return p1.orderNumber.CompareTo(p2.orderNumber); });
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                // Unlike the currency parsers, this method has no coin or cash branches, so those
                // statuses also map to STATUS.Fail with an errorCode.
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles a panda unlock. On "success_panda_unlock" it overwrites coin, cash and energy, and
    /// returns the parsed panda under "pandaInfo". It changes neither PandaList nor gambleResult,
    /// and it adds a failed_energy case that the currency parsers lack.
    /// </summary>
    public Hashtable ParsingPandaUnlock(ref Hashtable datas)
    {
        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_panda_unlock")
            {
                parsedTable.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;
                    // Coin, cash and energy are read without the per-key checks that the temp-get
                    // parsers use, so the player table must carry all three as integers. The
                    // writes happen in order, so a parse failure on cash leaves coin already
                    // updated.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                }
                // "pandaInfo" is added only when the reply includes a panda, so callers must check
                // that the key exists even when the status is Success.
                if (datas["panda"] != null && datas["panda"].ToString() != string.Empty)
                {
                    Hashtable panda = datas["panda"] as Hashtable;
                    PANDAINFO pandaInfo = SubParsingPandaInfo(panda);

                    parsedTable.Add("pandaInfo", pandaInfo);
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_energy")
            {
                parsedTable.Add("status", STATUS.NotEnoughEnergy);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles a skin unlock in the same way as ParsingPandaUnlock. It overwrites coin, cash and
    /// energy, and returns the skin parsed by SubParsingPandaSkinInfo under "skinInfo". The cached
    /// PandaList is left untouched.
    /// </summary>
    public Hashtable ParsingSkinUnlock(ref Hashtable datas)
    {
        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_skin_unlock")
            {
                parsedTable.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;
                    // As in the panda unlock, all three player values must be present and
                    // integral. They are assigned in order coin, cash, energy.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                }
                // "skinInfo" is present in the result only when the reply included a skin.
                if (datas["skin"] != null && datas["skin"].ToString() != string.Empty)
                {
                    Hashtable skin = datas["skin"] as Hashtable;
                    PANDASKININFO skinInfo = SubParsingPandaSkinInfo(skin);

                    parsedTable.Add("skinInfo", skinInfo);
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_energy")
            {
                parsedTable.Add("status", STATUS.NotEnoughEnergy);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles use of a level-up ticket. It updates the ticket count, returns any panda under
    /// "pandaInfo", and patches the returned skin into the cached PandaList in place. There is no
    /// on_maintenance branch, so a maintenance reply becomes STATUS.Fail with an errorCode.
    /// </summary>
    public Hashtable ParsingPandaLevelUpTicket(ref Hashtable datas)
    {
        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_lv_up_tk_use")
            {
                parsedTable.Add("status", STATUS.Success);

                // Only the ticket count comes from the player table here; coin, cash and energy
                // are left as they were.
                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    if (player["lv_up_tk"] != null &&
                        !string.IsNullOrEmpty(player["lv_up_tk"].ToString()))
                    {
                        LCSocialPlatform.myUserInfo.levelUpTicket = int.Parse(player["lv_up_tk"].ToString());
                    }
                }

                if (datas["panda"] != null && datas["panda"].ToString() != string.Empty)
                {
                    Hashtable panda = datas["panda"] as Hashtable;
                    PANDAINFO pandaInfo = SubParsingPandaInfo(panda);

                    parsedTable.Add("pandaInfo", pandaInfo);
                }

                // The skin block runs independently of the panda block, so a reply can update
                // either one, both or neither.
                if (datas["skin"] != null && !string.IsNullOrEmpty(datas["skin"].ToString()))
                {
                    Hashtable skin = datas["skin"] as Hashtable;
                    PANDASKININFO skinInfo = SubParsingPandaSkinInfo(skin);

                    // This is a linear search for the panda whose id equals the skin's pandaID,
                    // and only the first match is patched. If nothing matches, for example because
                    // PandaList was cleared by a failed catalogue load, the cache is unchanged but
                    // "skinInfo" is still returned.
                    for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; ++i)
                    {
                        PANDAINFO originalPanda = DiscoPandaGamePlatform.PandaList[i];
                        if (originalPanda.id == skinInfo.pandaID)
                        {
                            // Removes the cached copy with the same skin id. The loop stops at the
                            // first match, so at most one old copy is removed.
                            for (int j = 0; j < originalPanda.pandaSkinInfo.Count; ++j)
                            {
                                PANDASKININFO originalSkin = originalPanda.pandaSkinInfo[j];
                                if (originalSkin.id == skinInfo.id)
                                {
                                    DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo.Remove(originalSkin);
                                    break;
                                }
                            }

                            // The new skin is appended even when no old copy was found, and an
                            // updated skin moves to the end. For example, skins A, B, C become A,
                            // C, B after B is updated.
                            DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo.Add(skinInfo);
                            break;
                        }
                    }

                    // The same parsed skin is returned to the caller whether or not a cached panda
                    // was patched.
                    parsedTable.Add("skinInfo", skinInfo);
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_no_panda")
            {
                // The five ticket-specific failures each map to their own STATUS value, and each
                // still gets an errorCode.
                parsedTable.Add("status", STATUS.NoPanda);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_no_skin")
            {
                parsedTable.Add("status", STATUS.NoSkin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_max_level")
            {
                parsedTable.Add("status", STATUS.AlreadyMaxLevel);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_no_ticket")
            {
                parsedTable.Add("status", STATUS.NotEnoughLevelUpTicket);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles a panda level-up paid in coin or cash. It overwrites both balances and returns the
    /// upgraded panda under "pandaInfo". The cached PandaList entry is not replaced here, so
    /// callers that need the new level in the catalogue must apply it themselves.
    /// </summary>
    public Hashtable ParsingPandaLevelUp(ref Hashtable datas)
    {
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();

        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_panda_levelup")
            {
                parsedTable.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;
                    // Coin and cash are parsed without presence checks, so both must be in the
                    // player table. Energy is not touched on this path.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                }
                if (datas["panda"] != null && datas["panda"].ToString() != string.Empty)
                {
                    Hashtable panda = datas["panda"] as Hashtable;
                    PANDAINFO pandaInfo = SubParsingPandaInfo(panda);

                    parsedTable.Add("pandaInfo", pandaInfo);
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_panda_locked")
            {
                // A locked panda maps to STATUS.NotYetUnlock, which keeps it separate from
                // currency shortfalls.
                parsedTable.Add("status", STATUS.NotYetUnlock);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_max_level")
            {
                parsedTable.Add("status", STATUS.AlreadyMaxLevel);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles a skin level-up with the same shape as ParsingPandaLevelUp. It overwrites coin and
    /// cash and returns the skin under "skinInfo", and it does not patch the cached PandaList,
    /// unlike the ticket path.
    /// </summary>
    public Hashtable ParsingSkinLevelUp(ref Hashtable datas)
    {
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();

        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_skin_levelup")
            {
                parsedTable.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;
                    // Both balances are required and are assigned in order, so a bad cash value
                    // still leaves the new coin stored.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                }
                if (datas["skin"] != null && datas["skin"].ToString() != string.Empty)
                {
                    Hashtable skin = datas["skin"] as Hashtable;
                    PANDASKININFO skinInfo = SubParsingPandaSkinInfo(skin);

                    parsedTable.Add("skinInfo", skinInfo);
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_panda_locked")
            {
                // The skin parser reuses the panda-locked status, so the same STATUS.NotYetUnlock
                // reaches the caller for both kinds of level-up.
                parsedTable.Add("status", STATUS.NotYetUnlock);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_max_level")
            {
                parsedTable.Add("status", STATUS.AlreadyMaxLevel);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles panda activation. Success adds only the status: no balances, no panda data and no
    /// cache changes. Apart from status mapping, the only side effect is the gambleResult reset.
    /// </summary>
    public Hashtable ParsingPandaActivate(ref Hashtable datas)
    {
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();

        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            // No player block is read on success, so any balance change from activation is not
            // reflected in myUserInfo by this method.
            if (datas["status"].ToString() == "success_panda_activate")
            {
                parsedTable.Add("status", STATUS.Success);
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Handles skin activation with the same outcome set as ParsingPandaActivate. Success carries
    /// nothing beyond the status, and the reset gambleResult is the only shared state this method
    /// touches.
    /// </summary>
    public Hashtable ParsingSkinActivate(ref Hashtable datas)
    {
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();

        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_skin_activate")
            {
                parsedTable.Add("status", STATUS.Success);
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }

    /// <summary>
    /// Fetches a panda's max-level preview. On "success_panda_info_maxlevel" it returns the parsed
    /// panda under "pandaInfo" without touching balances or the cached PandaList, so the preview
    /// never overwrites the catalogue entry.
    /// </summary>
    public Hashtable ParsingGetPandaMaxLevelInfo(ref Hashtable datas)
    {
        DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();

        Hashtable parsedTable = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_panda_info_maxlevel")
            {
                parsedTable.Add("status", STATUS.Success);

                // When the reply lacks a panda the status is still Success, so the caller sees no
                // "pandaInfo" key.
                if (datas["panda"] != null && datas["panda"].ToString() != string.Empty)
                {
                    Hashtable panda = datas["panda"] as Hashtable;
                    PANDAINFO pandaInfo = SubParsingPandaInfo(panda);

                    parsedTable.Add("pandaInfo", pandaInfo);
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                parsedTable.Add("status", STATUS.FailedAuth);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                // The coin and cash failure statuses are mapped even though success reads no
                // balances, so a shortfall reported here still reaches the caller as NotEnoughCoin
                // or NotEnoughCash.
                parsedTable.Add("status", STATUS.NotEnoughCoin);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                parsedTable.Add("status", STATUS.NotEnoughCash);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                parsedTable.Add("status", STATUS.ServerMaintenance);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                parsedTable.Add("status", STATUS.Fail);
                parsedTable.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            parsedTable.Add("status", STATUS.Fail);
        }

        return parsedTable;
    }
}
