/*
 * Each method turns one decoded server reply, a Hashtable keyed by field name, into a new result
 * Hashtable whose "status" key holds a STATUS value. Each also copies the reply's data into shared
 * static state: LCSocialPlatform.myUserInfo, the DiscoPandaGamePlatform lists and
 * LCPlatform.eventReward. The methods share one shape. The "status" string is compared against
 * known values; a success branch applies the player, item or reward data, and failure branches map
 * to specific STATUS values, some also adding an "errorCode" from CompressErrorCode. Parsing
 * exceptions are not caught here and reach the caller, possibly after part of the shared state has
 * already been written.
 */
using System.Collections;
using UnityEngine;

public partial class RestAPI : MonoBehaviour
{
    /// <summary>
    /// Handles the reply to feeding a pet. On "success_game_item_feed" it refreshes coin and cash,
    /// then finds the pet in DiscoPandaGamePlatform.petList whose id equals the reply item's id. It
    /// rebuilds that pet with SubParsingPetInfo, writes the record back into the list and returns
    /// it under "petInfo". Every outcome has a "status" key, but "errorCode" is added only for
    /// auth, maintenance and unrecognised statuses.
    /// </summary>
    public Hashtable ParsingFeedToPet(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        // A missing status and an empty status are treated alike: both fall to the outer else and
        // give STATUS.Fail with no errorCode.
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {

            // Statuses are matched by exact, case-sensitive equality, so a string differing only
            // in case, such as "Success_game_item_feed", lands in the generic Fail branch.
            if (datas["status"].ToString() == "success_game_item_feed")
            {
                _resultData.Add("status", STATUS.Success);

                // For a Hashtable value, ToString returns the type name, which is never empty, so
                // this check in practice only rules out a missing key. If the value is present but
                // is not a Hashtable, the as-cast gives null and the next indexer throws
                // NullReferenceException.
                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    // Each balance is updated only when its key is present, so a reply carrying
                    // only coin leaves the stored cash unchanged. int.Parse throws FormatException
                    // on a non-integer such as "12.5".
                    if (player["coin"] != null && player["coin"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    }

                    if (player["cash"] != null && player["cash"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    }
                }

                if (datas["item"] != null && datas["item"].ToString() != string.Empty)
                {
                    Hashtable petInfo = datas["item"] as Hashtable;

                    // The scan has no break and runs over the whole list. Each id must appear once
                    // in petList, because a second match would call Add("petInfo") again and
                    // Hashtable.Add throws ArgumentException on an existing key. If nothing
                    // matches, the reply item is ignored and the result has no "petInfo" key.
                    for (int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
                    {
                        // The reply item's id is read on each pass, so an item without an id
                        // throws on the first comparison; an empty petList skips the loop and
                        // never reads it.
                        if (DiscoPandaGamePlatform.petList[i].id == petInfo["id"].ToString())
                        {
                            PETINFO filteredPetInfo = DiscoPandaGamePlatform.petList[i];

                            // The current list entry is passed along with the reply data, so the
                            // new record is built from both rather than from the reply alone.
                            PETINFO newPetInfo = SubParsingPetInfo(petInfo, filteredPetInfo);

                            // Writing back into slot i lets later readers of petList see the
                            // updated pet. The same record is then handed to the caller.
                            DiscoPandaGamePlatform.petList[i] = newPetInfo;

                            _resultData.Add("petInfo", newPetInfo);
                        }
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_coin")
            {
                // The coin, cash and locked-item failures return only a status and no errorCode,
                // so callers must check for that key before reading it.
                _resultData.Add("status", STATUS.NotEnoughCoin);
            }
            else if (datas["status"].ToString() == "failed_cash")
            {
                _resultData.Add("status", STATUS.NotEnoughCash);
            }
            else if (datas["status"].ToString() == "failed_locked_item")
            {
                _resultData.Add("status", STATUS.NotYetUnlock);
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                // The raw status string is what CompressErrorCode receives. Its result is stored
                // only for failed_auth, on_maintenance and unrecognised statuses.
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                // Any status not matched above, including a success string meant for another
                // request, becomes Fail plus its errorCode. For example, "failed_server" gives
                // STATUS.Fail and CompressErrorCode("failed_server").
                _resultData.Add("status", STATUS.Fail);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        // The table is created anew on every call. "status" is always present, "petInfo" only
        // after a matched success, and "errorCode" only from the three branches that add it.
        return _resultData;
    }

    /// <summary>
    /// Handles the reply to unlocking a pet's hidden level, with the same success path as feeding:
    /// balances are refreshed and the matching pet record is rebuilt and replaced. Four distinct
    /// failure strings each report which unlock requirement the player lacks.
    /// </summary>
    public Hashtable ParsingPetUnlockHiddenLevel(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {

            // Only this exact string counts as success; any other success-like text ends in the
            // generic Fail branch below.
            if (datas["status"].ToString() == "success_unlock_hidden_level")
            {
                _resultData.Add("status", STATUS.Success);

                // Coin and cash are applied separately and only when present, so a partial player
                // block updates only what it carries.
                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    if (player["coin"] != null && player["coin"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    }

                    if (player["cash"] != null && player["cash"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    }
                }

                if (datas["item"] != null && datas["item"].ToString() != string.Empty)
                {
                    Hashtable petInfo = datas["item"] as Hashtable;

                    // This is the same full scan without a break as in ParsingFeedToPet, so
                    // petList must hold one entry per id to avoid a duplicate "petInfo" key.
                    for (int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
                    {
                        if (DiscoPandaGamePlatform.petList[i].id == petInfo["id"].ToString())
                        {
                            PETINFO filteredPetInfo = DiscoPandaGamePlatform.petList[i];

                            // The record is rebuilt from the reply item plus the stored entry, and
                            // the result replaces slot i before being returned to the caller.
                            PETINFO newPetInfo = SubParsingPetInfo(petInfo, filteredPetInfo);

                            DiscoPandaGamePlatform.petList[i] = newPetInfo;

                            _resultData.Add("petInfo", newPetInfo);
                        }
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_no_hidden_unlocked_and_low_level")
            {
                // This combined shortfall gets its own STATUS. Because matching is by exact
                // equality, it never falls into the two single-shortfall branches below even
                // though it shares their prefix.
                _resultData.Add("status", STATUS.NotEnoughCollectionAndPetLevel);
            }
            else if (datas["status"].ToString() == "failed_no_hidden_unlocked")
            {
                _resultData.Add("status", STATUS.NotEnoughCollection);
            }
            else if (datas["status"].ToString() == "failed_no_hidden_low_level")
            {
                _resultData.Add("status", STATUS.NotEnoughPetLevel);
            }
            else if (datas["status"].ToString() == "failed_no_item")
            {
                // "failed_no_item" maps to NotYetUnlockCollection. Like the other requirement
                // failures here, it carries no errorCode.
                _resultData.Add("status", STATUS.NotYetUnlockCollection);
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                // Auth and maintenance failures carry an errorCode built from the raw status, the
                // same as in every parser in this class.
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            // A reply with no usable status is reported as plain Fail with no errorCode, since
            // there is no string to pass to CompressErrorCode.
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Handles a marketing-event reward reply. On "success_marketingevents" it overwrites coin,
    /// cash and current energy from the player block and returns Success. An already-claimed reward
    /// maps to AlreadyGetReward, and both that case and the auth, maintenance and unknown failures
    /// carry an errorCode.
    /// </summary>
    public Hashtable ParsingGetAdfrescaReward(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {

            if (datas["status"].ToString() == "success_marketingevents")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    // Unlike the feed parsers, all three fields are read without presence checks.
                    // A missing key gives null and ToString throws NullReferenceException, after
                    // any earlier line has already written its value; for example, with coin and
                    // cash present but energy absent, coin and cash are updated before the throw.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                }

                if (datas["reward"] != null && datas["reward"].ToString() != string.Empty)
                {
                    Hashtable reward = datas["reward"] as Hashtable;

                    if (reward["coin"] != null && reward["coin"].ToString() != string.Empty)
                    {
                    }
                    if (reward["cash"] != null && reward["cash"].ToString() != string.Empty)
                    {
                    }
                    if (reward["energy"] != null && reward["energy"].ToString() != string.Empty)
                    {
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_already_used")
            {
                // A second claim of the same reward is reported as AlreadyGetReward and, unlike
                // the feed failures, includes an errorCode.
                _resultData.Add("status", STATUS.AlreadyGetReward);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Handles a second kind of reward reply. On success it updates coin, cash and energy like
    /// ParsingGetAdfrescaReward, then applies each reward kind the reply names. A panda record
    /// replaces the matching PandaList entry, a game item replaces the matching petList entry, and
    /// a pet gamble item id is returned to the caller under "petgambleitem".
    /// </summary>
    public Hashtable ParsingGetLoadFrescaReward(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {

            if (datas["status"].ToString() == "success_loadfresca_reward")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    // These three player fields are required once a player block is present; a
                    // missing one throws after the lines before it have already been applied.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                }

                if (datas["reward"] != null && datas["reward"].ToString() != string.Empty)
                {
                    Hashtable reward = datas["reward"] as Hashtable;

                    if (reward["coin"] != null && reward["coin"].ToString() != string.Empty)
                    {
                    }
                    if (reward["cash"] != null && reward["cash"].ToString() != string.Empty)
                    {
                    }
                    if (reward["energy"] != null && reward["energy"].ToString() != string.Empty)
                    {
                    }
                    // reward["panda"] only marks that a panda was granted. The data applied comes
                    // from the top-level "panda" object, so a reward without that object changes
                    // nothing in PandaList.
                    if (reward["panda"] != null && reward["panda"].ToString() != string.Empty)
                    {
                        string id = reward["panda"].ToString();

                        if (datas["panda"] != null && datas["panda"].ToString() != string.Empty)
                        {
                            Hashtable pandaInfo = datas["panda"] as Hashtable;

                            // The panda is matched by the id inside the parsed record, not by the
                            // id string in reward["panda"].
                            PANDAINFO newPandaInfo = SubParsingPandaInfo(pandaInfo);

                            for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
                            {
                                // The loop stops at the first match. A panda not already in
                                // PandaList is not appended, so its parsed record is dropped.
                                if (DiscoPandaGamePlatform.PandaList[i].id == newPandaInfo.id)
                                {
                                    DiscoPandaGamePlatform.PandaList[i] = newPandaInfo;
                                    break;
                                }
                            }
                        }
                    }
                    if (reward["gameitem"] != null && reward["gameitem"].ToString() != string.Empty)
                    {
                        string id = reward["gameitem"].ToString();

                        if (datas["gameitem"] != null && datas["gameitem"].ToString() != string.Empty)
                        {
                            Hashtable petInfo = datas["gameitem"] as Hashtable;

                            // No stored entry is passed here, so the record is built from the
                            // reply's gameitem object alone.
                            PETINFO newPetInfo = SubParsingPetInfo(petInfo, null);

                            for (int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
                            {
                                // Unlike the panda branch, the game item is matched by the id
                                // named in reward["gameitem"]. The parsed record replaces that
                                // slot even if its own id differs, and nothing is added when no
                                // slot matches.
                                if (DiscoPandaGamePlatform.petList[i].id == id)
                                {
                                    DiscoPandaGamePlatform.petList[i] = newPetInfo;
                                    break;
                                }
                            }
                        }
                    }
                    if (reward["petgambleitem"] != null && reward["petgambleitem"].ToString() != string.Empty)
                    {
                        string id = reward["petgambleitem"].ToString();

                        // The gamble item is not stored in shared state; the caller gets its id as
                        // a string. For example, a reward with petgambleitem "77" yields
                        // _resultData["petgambleitem"] == "77".
                        _resultData.Add("petgambleitem", id);
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_already_used")
            {
                _resultData.Add("status", STATUS.AlreadyGetReward);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Handles the reply to sending a brag message. On "success_game_showoff" it refreshes five
    /// player fields and writes the granted coin, cash and energy into the BragToFriend fields of
    /// LCSocialPlatform.myUserInfo, where callers read them after this returns.
    /// </summary>
    public Hashtable ParsingSendBragMessage(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_game_showoff")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    // All five player keys are required. A missing one throws
                    // NullReferenceException and a non-integer throws FormatException, leaving the
                    // fields before it already updated. remain_time is parsed as an int here.
                    LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse(player["remain_time"].ToString());
                    LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                    LCSocialPlatform.myUserInfo.maxEnergy = int.Parse(player["energy_max"].ToString());
                }

                if (datas["reward"] != null && datas["reward"].ToString() != string.Empty)
                {
                    Hashtable reward = datas["reward"] as Hashtable;

                    // The three reward fields are reset to -1 before reading, so -1 means "not
                    // granted this time" and an amount from an earlier brag does not linger. For
                    // example, a reward with only coin "100" leaves coin 100, cash -1 and energy
                    // -1. The reset happens only when a reward block exists; without one, the
                    // previous values stay.
                    LCSocialPlatform.myUserInfo.BragToFriendCoinReward = -1;
                    LCSocialPlatform.myUserInfo.BragToFriendCashReward = -1;
                    LCSocialPlatform.myUserInfo.BragToFriendEnergyReward = -1;

                    if (reward["coin"] != null && reward["coin"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.BragToFriendCoinReward = int.Parse(reward["coin"].ToString());
                    }
                    if (reward["cash"] != null && reward["cash"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.BragToFriendCashReward = int.Parse(reward["cash"].ToString());
                    }
                    if (reward["energy"] != null && reward["energy"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.BragToFriendEnergyReward = int.Parse(reward["energy"].ToString());
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                // The failure branches add no side effects, so the reward fields keep their
                // earlier values on auth, maintenance or unknown statuses.
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Handles an event-achievement reply. On success it copies up to thirteen player fields, each
    /// only when present, and fills LCPlatform.eventReward, the shared record callers read after
    /// this returns. "success_already_unlocked" is not treated as success.
    /// </summary>
    public Hashtable ParsingEventReward(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_events_achieve")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    //levelup, level, exp, exp_min, exp_max, cash, coin, point, best_point, score_bonus, remain_time, energy, energy_max
                    Hashtable player = datas["player"] as Hashtable;

                    if (player["levelup"] != null && player["levelup"].ToString() != string.Empty)
                    {
                        // This cast unboxes directly, so the decoded levelup value must already be
                        // a bool; a string such as "true" would throw InvalidCastException.
                        LCSocialPlatform.myUserInfo.isLevelUp = (bool)player["levelup"];
                    }
                    if (player["level"] != null && player["level"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.level = int.Parse(player["level"].ToString());
                    }
                    if (player["exp"] != null && player["exp"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.exp = int.Parse(player["exp"].ToString());
                    }
                    if (player["exp_min"] != null && player["exp_min"].ToString() != string.Empty)
                    {
                        // Reply names differ from the field names: exp_min goes to minExp, exp_max
                        // to maxExp, point to score, best_point to highScore and remain_time to
                        // nextEnergyTickTime.
                        LCSocialPlatform.myUserInfo.minExp = int.Parse(player["exp_min"].ToString());
                    }
                    if (player["exp_max"] != null && player["exp_max"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.maxExp = int.Parse(player["exp_max"].ToString());
                    }
                    if (player["cash"] != null && player["cash"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    }
                    if (player["coin"] != null && player["coin"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    }
                    if (player["point"] != null && player["point"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.score = int.Parse(player["point"].ToString());
                    }
                    if (player["best_point"] != null && player["best_point"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.highScore = int.Parse(player["best_point"].ToString());
                    }
                    if (player["score_bonus"] != null && player["score_bonus"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.score_bonus = int.Parse(player["score_bonus"].ToString());
                    }
                    if (player["remain_time"] != null && player["remain_time"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse(player["remain_time"].ToString());
                    }
                    if (player["energy"] != null && player["energy"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                    }
                    if (player["energy_max"] != null && player["energy_max"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.maxEnergy = int.Parse(player["energy_max"].ToString());
                    }
                }

                if (datas["reward"] != null && datas["reward"].ToString() != string.Empty)
                {
                    Hashtable reward = datas["reward"] as Hashtable;

                    // Each reward amount falls back to -1 when its key is absent, so every
                    // top-level field of eventReward is overwritten for this reply. For example, a
                    // reward of coin "50" and exp "20" gives coin 50, cash -1, energy -1 and exp
                    // 20.
                    if (reward["coin"] != null && reward["coin"].ToString() != string.Empty)
                    {
                        LCPlatform.eventReward.coin = int.Parse(reward["coin"].ToString());
                    }
                    else
                    {
                        LCPlatform.eventReward.coin = -1;
                    }
                    if (reward["cash"] != null && reward["cash"].ToString() != string.Empty)
                    {
                        LCPlatform.eventReward.cash = int.Parse(reward["cash"].ToString());
                    }
                    else
                    {
                        LCPlatform.eventReward.cash = -1;
                    }
                    if (reward["energy"] != null && reward["energy"].ToString() != string.Empty)
                    {
                        LCPlatform.eventReward.energy = int.Parse(reward["energy"].ToString());
                    }
                    else
                    {
                        LCPlatform.eventReward.energy = -1;
                    }
                    if (reward["exp"] != null && reward["exp"].ToString() != string.Empty)
                    {
                        LCPlatform.eventReward.exp = int.Parse(reward["exp"].ToString());
                    }
                    else
                    {
                        LCPlatform.eventReward.exp = -1;
                    }
                    // The item fields are reset only when an item block is present; without one,
                    // itemId, itemRewardCoin, itemRewardCash and itemParam keep their values from
                    // an earlier reward.
                    if (reward["item"] != null && reward["item"].ToString() != string.Empty)
                    {
                        Hashtable item = reward["item"] as Hashtable;

                        if (item["id"] != null && item["id"].ToString() != string.Empty)
                        {
                            LCPlatform.eventReward.itemId = item["id"].ToString();
                        }
                        else
                        {
                            // The absent item id is stored as string.Empty, while the numeric item
                            // fields use -1 for "absent".
                            LCPlatform.eventReward.itemId = string.Empty;
                        }
                        if (item["coin"] != null && item["coin"].ToString() != string.Empty)
                        {
                            LCPlatform.eventReward.itemRewardCoin = int.Parse(item["coin"].ToString());
                        }
                        else
                        {
                            LCPlatform.eventReward.itemRewardCoin = -1;
                        }
                        if (item["cash"] != null && item["cash"].ToString() != string.Empty)
                        {
                            LCPlatform.eventReward.itemRewardCash = int.Parse(item["cash"].ToString());
                        }
                        else
                        {
                            LCPlatform.eventReward.itemRewardCash = -1;
                        }
                        if (item["param"] != null && item["param"].ToString() != string.Empty)
                        {
                            // param is parsed as an integer like the amounts, so a non-numeric
                            // param throws FormatException after the fields above have been set.
                            LCPlatform.eventReward.itemParam = int.Parse(item["param"].ToString());
                        }
                        else
                        {
                            LCPlatform.eventReward.itemParam = -1;
                        }
                    }
                }
            }
            else if (datas["status"].ToString() == "success_already_unlocked")
            {
                // An already-unlocked event returns AlreadyUnlock and applies no player or reward
                // data.
                _resultData.Add("status", STATUS.AlreadyUnlock);
            }
            else if (datas["status"].ToString() == "failed_already_achieved")
            {
                // An already-achieved event returns AlreadyGetReward with no errorCode, unlike the
                // auth and maintenance branches below.
                _resultData.Add("status", STATUS.AlreadyGetReward);
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);

        }

        return _resultData;
    }

    /// <summary>
    /// Loads the message table. On "success_gamedata_pushkakaomessage" it appends one MESSAGEDATA
    /// per array element to DiscoPandaGamePlatform.messageData. The list is not cleared here, so a
    /// second call adds its entries after those already held. Unrecognised statuses return Fail
    /// without an errorCode.
    /// </summary>
    public Hashtable ParsingGetMessageData(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_gamedata_pushkakaomessage")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["push_obnenix_messages"] != null && datas["push_obnenix_messages"].ToString() != string.Empty)
                {
                    // The as-cast gives null if the value is not an ArrayList, and foreach over
                    // null throws. foreach also casts each element to Hashtable, throwing
                    // InvalidCastException for any other element type. An empty array keeps status
                    // Success and adds nothing.
                    ArrayList messageDatas = datas["push_obnenix_messages"] as ArrayList;
                    foreach (Hashtable messageData in messageDatas)
                    {
                        MESSAGEDATA tmpMessageData;
                        tmpMessageData = new MESSAGEDATA();
                        // All five keys are required in every message. A missing one throws on
                        // ToString, after earlier messages from the same array have already been
                        // appended.
                        tmpMessageData.id = int.Parse(messageData["id"].ToString());
                        tmpMessageData.title = messageData["title"].ToString();
                        tmpMessageData.text1 = messageData["text1"].ToString();
                        tmpMessageData.text2 = messageData["text2"].ToString();
                        tmpMessageData.text3 = messageData["text3"].ToString();
                        DiscoPandaGamePlatform.messageData.Add(tmpMessageData);
                    }
                }
                else
                {
                    // The indexer is used here because "status" already holds Success and Add
                    // would throw on the existing key. A success reply without the message array
                    // is therefore reported as Fail.
                    _resultData["status"] = STATUS.Fail;
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                // Unlike the reward parsers, an unrecognised status here returns Fail with no
                // errorCode.
                _resultData.Add("status", STATUS.Fail);
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Loads the chain-score table. Each element's num_chain and basic_score become a
    /// CHAINSCOREINFO appended to DiscoPandaGamePlatform.chainScoreData; for example, num_chain "3"
    /// with basic_score "150" adds numOfChain 3 and basicScore 150. Success, append and failure
    /// rules match ParsingGetMessageData.
    /// </summary>
    public Hashtable ParsingGetChainScoreData(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_gamedata_chainscore")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["chain_scores"] != null && datas["chain_scores"].ToString() != string.Empty)
                {
                    ArrayList chainScoreInfos = datas["chain_scores"] as ArrayList;
                    foreach (Hashtable chainScoreInfo in chainScoreInfos)
                    {
                        CHAINSCOREINFO tmpChainScoreInfo = new CHAINSCOREINFO();
                        // Both values must be present and integral in every element; otherwise the
                        // call throws with earlier elements already appended.
                        tmpChainScoreInfo.numOfChain = int.Parse(chainScoreInfo["num_chain"].ToString());
                        tmpChainScoreInfo.basicScore = int.Parse(chainScoreInfo["basic_score"].ToString());
                        DiscoPandaGamePlatform.chainScoreData.Add(tmpChainScoreInfo);
                    }
                }
                else
                {
                    // This overwrites the Success set above, so a success reply lacking
                    // chain_scores is reported as Fail.
                    _resultData["status"] = STATUS.Fail;
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Loads the perfect-bonus table the same way. The reply keys num and score become numOfPerfect
    /// and bonusScore, appended to DiscoPandaGamePlatform.perfectBonusData without clearing it
    /// first.
    /// </summary>
    public Hashtable ParsingGetPerfectBonusData(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_gamedata_perfectbonus")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["perfect_bonuses"] != null && datas["perfect_bonuses"].ToString() != string.Empty)
                {
                    ArrayList perfectBonusDatas = datas["perfect_bonuses"] as ArrayList;
                    foreach (Hashtable perfectBonusData in perfectBonusDatas)
                    {
                        PERFECTBONUSINFO tmpPerfectBonusInfo = new PERFECTBONUSINFO();
                        // For example, an element with num "5" and score "1000" adds numOfPerfect
                        // 5 and bonusScore 1000. A missing key or non-integer throws after earlier
                        // elements were added.
                        tmpPerfectBonusInfo.numOfPerfect = int.Parse(perfectBonusData["num"].ToString());
                        tmpPerfectBonusInfo.bonusScore = int.Parse(perfectBonusData["score"].ToString());
                        DiscoPandaGamePlatform.perfectBonusData.Add(tmpPerfectBonusInfo);
                    }
                }
                else
                {
                    // The indexer replaces the existing Success value; Add would throw on the
                    // duplicate key.
                    _resultData["status"] = STATUS.Fail;
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));

            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                _resultData.Add("status", STATUS.Fail);
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }

    /// <summary>
    /// Handles the reply to claiming the review reward. On success it updates coin, cash, the
    /// energy timer and energy, each only when present. Unlike the other reward parsers, it returns
    /// the granted amounts in the result table under "coin", "cash" and "energy" instead of storing
    /// them in shared state.
    /// </summary>
    public Hashtable ParsingGetReviewReward(ref Hashtable datas)
    {
        Hashtable _resultData = new Hashtable();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_review_reward_get")
            {
                _resultData.Add("status", STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    if (player["coin"] != null && player["coin"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
                    }

                    if (player["cash"] != null && player["cash"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
                    }

                    if (player["remain_time"] != null && player["remain_time"].ToString() != string.Empty)
                    {
                        // The timer is parsed with double.Parse, so a fractional value is kept
                        // here. double.Parse follows the current culture's decimal separator.
                        LCSocialPlatform.myUserInfo.nextEnergyTickTime = double.Parse(player["remain_time"].ToString());
                    }

                    if (player["energy"] != null && player["energy"].ToString() != string.Empty)
                    {
                        LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
                    }
                }

                if (datas["reward"] != null && datas["reward"].ToString() != string.Empty)
                {
                    Hashtable reward = datas["reward"] as Hashtable;

                    if (reward["coin"] != null && reward["coin"].ToString() != string.Empty)
                    {
                        // Each amount is added only when present, so callers must test for the
                        // key. For example, a reward with only coin "300" returns status Success
                        // and coin 300, with no cash or energy keys.
                        _resultData.Add("coin", int.Parse(reward["coin"].ToString()));
                    }

                    if (reward["cash"] != null && reward["cash"].ToString() != string.Empty)
                    {
                        _resultData.Add("cash", int.Parse(reward["cash"].ToString()));
                    }
                    if (reward["energy"] != null && reward["energy"].ToString() != string.Empty)
                    {
                        _resultData.Add("energy", int.Parse(reward["energy"].ToString()));
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                _resultData.Add("status", STATUS.FailedAuth);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                _resultData.Add("status", STATUS.ServerMaintenance);
                _resultData.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                // An unrecognised status returns Fail with no errorCode, and no player or reward
                // data is applied.
                _resultData.Add("status", STATUS.Fail);
            }
        }
        else
        {
            _resultData.Add("status", STATUS.Fail);
        }

        return _resultData;
    }
}
