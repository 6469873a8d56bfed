/*
 * Reads a server's initialisation response, already parsed into nested Hashtable and ArrayList
 * values, and copies its parts into static game state on LCPlatform and DiscoPandaGamePlatform.
 * ParsingInit works through the response one section at a time: notices, events, data versions,
 * fever gauge tuning, score rules, in-game conditions, recharge and cookie oven rewards, client
 * version, review reward, game settings and loadfresca entries. Most sections are optional and are
 * skipped when their key is missing or empty. A field that is absent inside a section usually
 * keeps its previous static value. The method also returns a small Hashtable that gives the caller
 * a status and the ids of data versions that changed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

public partial class RestAPI : MonoBehaviour
{
  /// <summary>
  /// Notice, event, in-game condition, review reward record and recharge lists are cleared before
  /// the status is checked, so even a failed or malformed response leaves them empty. The returned
  /// table always holds a "status" entry of type STATUS. On success it can also hold one string
  /// entry per changed data version id. On a rejected status it holds an "errorCode" entry. Parsing
  /// throws instead of returning when a required field is missing or a number, date or cast fails.
  /// </summary>
  public Hashtable ParsingInit(ref Hashtable datas)
  {
    // clear data
    LCPlatform.noticeList.Clear ();
    LCPlatform.eventList.Clear ();
    DiscoPandaGamePlatform.inGameConditionInfoList.Clear ();
    DiscoPandaGamePlatform.reviewRewardRecord.Clear ();
    DiscoPandaGamePlatform.rechargeSettingInfoList.Clear ();

    // Collects what the caller needs to act on: the STATUS under "status", plus either changed
    // data-version ids or an error code.
    Hashtable result = new Hashtable ();

    // A missing or empty status gives Fail with no errorCode entry. That is how a caller can tell
    // it apart from a status the server sent but that was not success.
    if(datas["status"] != null && datas["status"].ToString() != string.Empty)
    {
      // Only the exact string "success_init" counts as success. Any other text, even a close
      // variant, goes to the failure branch and is passed to CompressErrorCode.
      if(datas["status"].ToString() == "success_init")
      {
        STATUS status = STATUS.Success;

        if(datas["on_maintenance"] != null && datas["on_maintenance"].ToString() != string.Empty)
        {
          // The direct (bool) cast needs the parsed value to be a boxed bool. A string such as
          // "true" would throw InvalidCastException here.
          DiscoPandaGamePlatform.serverOnMaintenanace = (bool)datas["on_maintenance"];

          if(DiscoPandaGamePlatform.serverOnMaintenanace == true)
          {
            status = STATUS.ServerMaintenance;
          }
        }

        // Maintenance only changes the reported status. The rest of the response is still parsed
        // and applied below.
        result.Add("status", status);

        // 서버 시간
        if(datas["server_unixtime"] != null && datas["server_unixtime"].ToString() != string.Empty)
        {
          // Both values are captured at the same moment, which pairs the server's Unix time with
          // the local seconds-since-startup counter floored to a whole second. For example, 123.7
          // seconds becomes 123.
          LCPlatform.currentRealTimeSinceStartUp = Mathf.Floor(Time.realtimeSinceStartup);
          LCPlatform.currentServerUnixTime = double.Parse (datas["server_unixtime"].ToString());
        }

        // 하루 초대 제한
        if(datas["daily_invite_limit"] != null && datas["daily_invite_limit"].ToString() != string.Empty)
        {
          // int.Parse throws FormatException for a non-integer value such as "5.0".
          DiscoPandaGamePlatform.DailyInviteLimit = int.Parse(datas["daily_invite_limit"].ToString());
        }

        if(datas["date_last_gamble"] != null && datas["date_last_gamble"].ToString() != string.Empty)
        {
          // DateTime.Parse reads the text using the current culture, so how day and month order is
          // read depends on the device settings.
          DiscoPandaGamePlatform.lastGambleDate = System.DateTime.Parse(datas["date_last_gamble"].ToString());
        }

        // notices
        if (datas ["notices"] != null && datas ["notices"].ToString () != string.Empty) 
        {
          // The "as" cast gives null if "notices" is not an ArrayList, and the foreach would then
          // throw. Each element must also be a Hashtable, or the foreach cast throws
          // InvalidCastException.
          ArrayList noticeArray = datas ["notices"] as ArrayList;

          foreach (Hashtable notice in noticeArray) 
          {
            NOTICEINFO _noticeInfo;
            _noticeInfo = new NOTICEINFO ();
            // id and title are required. A missing key gives null, and ToString on it throws
            // NullReferenceException. imageUrl and description stay unset when absent.
            _noticeInfo.id = notice ["id"].ToString ();

            if (notice ["image_url"] != null && notice ["image_url"].ToString () != string.Empty)
              _noticeInfo.imageUrl = notice ["image_url"].ToString ();

            _noticeInfo.title = notice ["title"].ToString ();

            if (notice ["description"] != null && notice ["description"].ToString () != string.Empty) 
            {
              _noticeInfo.description = notice ["description"].ToString ();
            }

            // When the key is absent the checkbox defaults to true. bool.Parse accepts "true" or
            // "false" in any letter case and throws on anything else.
            if (notice ["has_checkbox"] != null && notice ["has_checkbox"].ToString () != string.Empty)
              _noticeInfo.isCheckBox = bool.Parse (notice ["has_checkbox"].ToString ());
            else
              _noticeInfo.isCheckBox = true;

            LCPlatform.noticeList.Add (_noticeInfo);
          }
        }

        // events
        if (datas ["events"] != null && datas ["events"].ToString () != string.Empty) 
        {
          ArrayList eventArray = datas ["events"] as ArrayList;

          foreach (Hashtable e in eventArray) 
          {
            EVENTINFO _eventInfo;
            _eventInfo = new EVENTINFO ();
            // id, title, datetime_begin and datetime_end are required for every event. The three
            // text fields that follow fall back to string.Empty instead.
            _eventInfo.id = e ["id"].ToString ();
            _eventInfo.title = e ["title"].ToString ();

            if (e ["description"] != null && e ["description"].ToString () != string.Empty)
              _eventInfo.description = e ["description"].ToString ();
            else
              _eventInfo.description = string.Empty;

            if (e ["image_url"] != null && e ["image_url"].ToString () != string.Empty)
              _eventInfo.imageUrl = e ["image_url"].ToString ();
            else
              _eventInfo.imageUrl = string.Empty;

            if (e ["pagelink_url"] != null && e ["pagelink_url"].ToString () != string.Empty)
              _eventInfo.pageLinkUrl = e ["pagelink_url"].ToString ();
            else
              _eventInfo.pageLinkUrl = string.Empty;

            _eventInfo.beginDate = System.DateTime.Parse (e ["datetime_begin"].ToString ());
            _eventInfo.endDate = System.DateTime.Parse (e ["datetime_end"].ToString ());

            // eventType has no fallback. When quest_type is absent it keeps whatever value a new
            // EVENTINFO starts with, unlike the param and reward fields below.
            if (e ["quest_type"] != null && e ["quest_type"].ToString () != string.Empty)
              _eventInfo.eventType = int.Parse (e ["quest_type"].ToString ());
            // Missing numeric quest and reward fields are set to -1. For example, an event that
            // sends only quest_param1 = 10 ends with eventParam1 = 10 and eventParam2,
            // eventRewardType and eventRewardAmount all set to -1.
            if (e ["quest_param1"] != null && e ["quest_param1"].ToString () != string.Empty)
              _eventInfo.eventParam1 = int.Parse (e ["quest_param1"].ToString ());
            else
              _eventInfo.eventParam1 = -1;
            if (e ["quest_param2"] != null && e ["quest_param2"].ToString () != string.Empty)
              _eventInfo.eventParam2 = int.Parse (e ["quest_param2"].ToString ());
            else
              _eventInfo.eventParam2 = -1;
            if (e ["reward_type"] != null && e ["reward_type"].ToString () != string.Empty)
              _eventInfo.eventRewardType = int.Parse (e ["reward_type"].ToString ());
            else
              _eventInfo.eventRewardType = -1;
            if (e ["reward_amount"] != null && e ["reward_amount"].ToString () != string.Empty)
              _eventInfo.eventRewardAmount = int.Parse (e ["reward_amount"].ToString ());
            else
              _eventInfo.eventRewardAmount = -1;

            // Quest slots 2 to 5 repeat the same pattern, using keys questN_param1, questN_param2,
            // rewardN_type and rewardN_amount with the same -1 fallback.
            if (e ["quest2_param1"] != null && e ["quest2_param1"].ToString () != string.Empty)
              _eventInfo.event2Param1 = int.Parse (e ["quest2_param1"].ToString ());
            else
              _eventInfo.event2Param1 = -1;
            if (e ["quest2_param2"] != null && e ["quest2_param2"].ToString () != string.Empty)
              _eventInfo.event2Param2 = int.Parse (e ["quest2_param2"].ToString ());
            else
              _eventInfo.event2Param2 = -1;
            if (e ["reward2_type"] != null && e ["reward2_type"].ToString () != string.Empty)
              _eventInfo.event2RewardType = int.Parse (e ["reward2_type"].ToString ());
            else
              _eventInfo.event2RewardType = -1;
            if (e ["reward2_amount"] != null && e ["reward2_amount"].ToString () != string.Empty)
              _eventInfo.event2RewardAmount = int.Parse (e ["reward2_amount"].ToString ());
            else
              _eventInfo.event2RewardAmount = -1;

            if (e ["quest3_param1"] != null && e ["quest3_param1"].ToString () != string.Empty)
              _eventInfo.event3Param1 = int.Parse (e ["quest3_param1"].ToString ());
            else
              _eventInfo.event3Param1 = -1;
            if (e ["quest3_param2"] != null && e ["quest3_param2"].ToString () != string.Empty)
              _eventInfo.event3Param2 = int.Parse (e ["quest3_param2"].ToString ());
            else
              _eventInfo.event3Param2 = -1;
            if (e ["reward3_type"] != null && e ["reward3_type"].ToString () != string.Empty)
              _eventInfo.event3RewardType = int.Parse (e ["reward3_type"].ToString ());
            else
              _eventInfo.event3RewardType = -1;
            if (e ["reward3_amount"] != null && e ["reward3_amount"].ToString () != string.Empty)
              _eventInfo.event3RewardAmount = int.Parse (e ["reward3_amount"].ToString ());
            else
              _eventInfo.event3RewardAmount = -1;

            if (e ["quest4_param1"] != null && e ["quest4_param1"].ToString () != string.Empty)
              _eventInfo.event4Param1 = int.Parse (e ["quest4_param1"].ToString ());
            else
              _eventInfo.event4Param1 = -1;
            if (e ["quest4_param2"] != null && e ["quest4_param2"].ToString () != string.Empty)
              _eventInfo.event4Param2 = int.Parse (e ["quest4_param2"].ToString ());
            else
              _eventInfo.event4Param2 = -1;
            if (e ["reward4_type"] != null && e ["reward4_type"].ToString () != string.Empty)
              _eventInfo.event4RewardType = int.Parse (e ["reward4_type"].ToString ());
            else
              _eventInfo.event4RewardType = -1;
            if (e ["reward4_amount"] != null && e ["reward4_amount"].ToString () != string.Empty)
              _eventInfo.event4RewardAmount = int.Parse (e ["reward4_amount"].ToString ());
            else
              _eventInfo.event4RewardAmount = -1;

            if (e ["quest5_param1"] != null && e ["quest5_param1"].ToString () != string.Empty)
              _eventInfo.event5Param1 = int.Parse (e ["quest5_param1"].ToString ());
            else
              _eventInfo.event5Param1 = -1;
            if (e ["quest5_param2"] != null && e ["quest5_param2"].ToString () != string.Empty)
              _eventInfo.event5Param2 = int.Parse (e ["quest5_param2"].ToString ());
            else
              _eventInfo.event5Param2 = -1;
            if (e ["reward5_type"] != null && e ["reward5_type"].ToString () != string.Empty)
              _eventInfo.event5RewardType = int.Parse (e ["reward5_type"].ToString ());
            else
              _eventInfo.event5RewardType = -1;
            if (e ["reward5_amount"] != null && e ["reward5_amount"].ToString () != string.Empty)
              _eventInfo.event5RewardAmount = int.Parse (e ["reward5_amount"].ToString ());
            else
              _eventInfo.event5RewardAmount = -1;

            // The received flags are cast directly, so each one must already be a boxed bool. An
            // absent key sets the flag to false.
            if (e ["received"] != null && e ["received"].ToString () != string.Empty)
              _eventInfo.isEvent1End = (bool)e ["received"];
            else
              _eventInfo.isEvent1End = false;

            if (e ["received2"] != null && e ["received2"].ToString () != string.Empty)
              _eventInfo.isEvent2End = (bool)e ["received2"];
            else
              _eventInfo.isEvent2End = false;

            if (e ["received3"] != null && e ["received3"].ToString () != string.Empty)
              _eventInfo.isEvent3End = (bool)e ["received3"];
            else
              _eventInfo.isEvent4End = false;

            if (e ["received4"] != null && e ["received4"].ToString () != string.Empty)
              _eventInfo.isEvent4End = (bool)e ["received4"];
            else
              _eventInfo.isEvent4End = false;

            if (e ["received5"] != null && e ["received5"].ToString () != string.Empty)
              _eventInfo.isEvent5End = (bool)e ["received5"];
            else
              _eventInfo.isEvent5End = false;
            
            // Same rule as for notices: a missing has_checkbox means true.
            if (e ["has_checkbox"] != null && e ["has_checkbox"].ToString () != string.Empty)
              _eventInfo.isCheckBox = bool.Parse (e ["has_checkbox"].ToString ());
            else
              _eventInfo.isCheckBox = true;

            LCPlatform.eventList.Add (_eventInfo);
          }
        }

        // data version
        if(datas["data_versions"] != null && datas["data_versions"].ToString() != string.Empty)
        {
          ArrayList dataVersionArray = datas["data_versions"] as ArrayList;

          foreach(Hashtable dataVersion in dataVersionArray)
          {
            // PlayerPrefs acts as the local record of the last version seen for each data id. An
            // id never stored reads as string.Empty, so any non-empty server version counts as
            // changed.
            if(PlayerPrefs.GetString(dataVersion["id"].ToString(), string.Empty) != dataVersion["version"].ToString())
            {
              // Only changed ids reach the caller. For example, if "stage" is stored as "3" and
              // the server sends "4", result gets "stage" mapped to "4" and PlayerPrefs is updated
              // to "4". Hashtable.Add throws if the key is already in result, which includes the
              // "status" key added above.
              result.Add (dataVersion["id"].ToString(), dataVersion["version"].ToString());
              PlayerPrefs.SetString (dataVersion["id"].ToString(), dataVersion["version"].ToString());
            }
          }
        }

        // fever mode gage
        if(datas["fevermode"] != null && datas["fevermode"].ToString() != string.Empty)
        {
          // Every tuning key below is optional. An absent key leaves the static float at its
          // previous value, whether that came from an earlier response or from its initial value.
          // float.Parse uses the current culture.
          Hashtable feverMode = datas["fevermode"] as Hashtable;

          if(feverMode["fever_increase"] != null && feverMode["fever_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_GageIncreaseAmount = float.Parse(feverMode["fever_increase"].ToString());
          }

          if(feverMode["fever_decrease"] != null && feverMode["fever_decrease"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed = float.Parse(feverMode["fever_decrease"].ToString());
          }

          if(feverMode["normal_increase"] != null && feverMode["normal_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_GageIncreaseAmount = float.Parse(feverMode["normal_increase"].ToString());
          }

          if(feverMode["normal_decrease"] != null && feverMode["normal_decrease"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_GageDecreaseSpeed = float.Parse(feverMode["normal_decrease"].ToString());
          }

          if(feverMode["total_point"] != null && feverMode["total_point"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverGage_TotalAmount = float.Parse(feverMode["total_point"].ToString());
          }

          if(feverMode["normal_perfect_increase"] != null && feverMode["normal_perfect_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_PerfectGageIncreaseAmount = float.Parse(feverMode["normal_perfect_increase"].ToString());
          }

          if(feverMode["fever_perfect_increase"] != null && feverMode["fever_perfect_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_PerfectGageIncreaseAmount = float.Parse(feverMode["fever_perfect_increase"].ToString());
          }
        }

        // mini fever mode gage
        if(datas["minifevermode"] != null && datas["minifevermode"].ToString() != string.Empty)
        {
          // Uses the same key names as "fevermode" but writes them to the separate Mini fields.
          // The local name feverMode is reused only inside this block.
          Hashtable feverMode = datas["minifevermode"] as Hashtable;
          
          if(feverMode["fever_increase"] != null && feverMode["fever_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_Mini_GageIncreaseAmount = float.Parse(feverMode["fever_increase"].ToString());
          }
          
          if(feverMode["fever_decrease"] != null && feverMode["fever_decrease"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_Mini_GageDecreaseSpeed = float.Parse(feverMode["fever_decrease"].ToString());
          }
          
          if(feverMode["normal_increase"] != null && feverMode["normal_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_Mini_GageIncreaseAmount = float.Parse(feverMode["normal_increase"].ToString());
          }
          
          if(feverMode["normal_decrease"] != null && feverMode["normal_decrease"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_Mini_GageDecreaseSpeed = float.Parse(feverMode["normal_decrease"].ToString());
          }
          
          if(feverMode["total_point"] != null && feverMode["total_point"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverGage_Mini_TotalAmount = float.Parse(feverMode["total_point"].ToString());
          }
          
          if(feverMode["normal_perfect_increase"] != null && feverMode["normal_perfect_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_Mini_PerfectGageIncreaseAmount = float.Parse(feverMode["normal_perfect_increase"].ToString());
          }
          
          if(feverMode["fever_perfect_increase"] != null && feverMode["fever_perfect_increase"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_Mini_PerfectGageIncreaseAmount = float.Parse(feverMode["fever_perfect_increase"].ToString());
          }
        }

        // score calc method
        if(datas["pointrule"] != null && datas["pointrule"].ToString() != string.Empty)
        {
          Hashtable pointrule = datas["pointrule"] as Hashtable;

          // Only the four symbols "+", "-", "*" and "/" are recognised. Any other text leaves
          // NomalMode_PerfectOperator unchanged, without an error.
          if(pointrule["normal_perfect_operator"] != null && pointrule["normal_perfect_operator"].ToString() != string.Empty)
          {
            if(pointrule["normal_perfect_operator"].ToString() == "+")
            {
              DiscoPandaGamePlatform.NomalMode_PerfectOperator = OPERATOR.Plus;
            }
            else if(pointrule["normal_perfect_operator"].ToString() == "-")
            {
              DiscoPandaGamePlatform.NomalMode_PerfectOperator = OPERATOR.Minus;
            }
            else if(pointrule["normal_perfect_operator"].ToString() == "*")
            {
              DiscoPandaGamePlatform.NomalMode_PerfectOperator = OPERATOR.Multiply;
            }
            else if(pointrule["normal_perfect_operator"].ToString() == "/")
            {
              DiscoPandaGamePlatform.NomalMode_PerfectOperator = OPERATOR.Divide;
            }
          }

          // The bonus is stored separately from its operator, and each is applied only if its own
          // key is present. So a response can change one without the other.
          if(pointrule["normal_perfect_bonus"] != null && pointrule["normal_perfect_bonus"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus = float.Parse(pointrule["normal_perfect_bonus"].ToString());
          }

          // Same symbol mapping as above, written to the fever-mode perfect operator.
          if(pointrule["fever_perfect_operator"] != null && pointrule["fever_perfect_operator"].ToString() != string.Empty)
          {
            if(pointrule["fever_perfect_operator"].ToString() == "+")
            {
              DiscoPandaGamePlatform.FeverMode_PerfectOperator = OPERATOR.Plus;
            }
            else if(pointrule["fever_perfect_operator"].ToString() == "-")
            {
              DiscoPandaGamePlatform.FeverMode_PerfectOperator = OPERATOR.Minus;
            }
            else if(pointrule["fever_perfect_operator"].ToString() == "*")
            {
              DiscoPandaGamePlatform.FeverMode_PerfectOperator = OPERATOR.Multiply;
            }
            else if(pointrule["fever_perfect_operator"].ToString() == "/")
            {
              DiscoPandaGamePlatform.FeverMode_PerfectOperator = OPERATOR.Divide;
            }
          }

          if(pointrule["fever_perfect_bonus"] != null && pointrule["fever_perfect_bonus"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus = float.Parse(pointrule["fever_perfect_bonus"].ToString());
          }

          // Same symbol mapping, written to the perfect-combo operator. Its bonus is read from the
          // key "perfect_combo".
          if (pointrule["perfect_combo_operator"] != null && pointrule["perfect_combo_operator"].ToString() != string.Empty) 
          {
            if (pointrule["perfect_combo_operator"].ToString() == "+") 
            {
              DiscoPandaGamePlatform.PerfectCombo_Operator = OPERATOR.Plus;
            } 
            else if(pointrule["perfect_combo_operator"].ToString() == "-")
            {
              DiscoPandaGamePlatform.PerfectCombo_Operator = OPERATOR.Minus;
            }
            else if(pointrule["perfect_combo_operator"].ToString() == "*")
            {
              DiscoPandaGamePlatform.PerfectCombo_Operator = OPERATOR.Multiply;
            }
            else if(pointrule["perfect_combo_operator"].ToString() == "/")
            {
              DiscoPandaGamePlatform.PerfectCombo_Operator = OPERATOR.Divide;
            }
          }

          if(pointrule["perfect_combo"] != null && pointrule["perfect_combo"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.PerfectCombo_ScoreBonus = float.Parse(pointrule["perfect_combo"].ToString());
          }
        }

        // in game_condition
        if(datas["in_game_conditions"] != null && datas["in_game_conditions"].ToString() != string.Empty)
        {
          ArrayList conArray = datas["in_game_conditions"] as ArrayList;
          foreach(Hashtable _con in conArray)
          {
            // Each condition starts from a fresh INGAMECONTIDITIONINFO. Absent keys leave that
            // field at its starting value.
            INGAMECONTIDITIONINFO inGameConditionInfo = new INGAMECONTIDITIONINFO();

            if(_con["id"] != null && _con["id"].ToString() != string.Empty)
            {
              inGameConditionInfo.id = int.Parse (_con["id"].ToString());
            }		

            if(_con["condition_item_id"] != null && _con["condition_item_id"].ToString() != string.Empty)
            {
              inGameConditionInfo.itemId = _con["condition_item_id"].ToString ();
            }		
            
            if(_con["condition_type"] != null && _con["condition_type"].ToString() != string.Empty)
            {
              inGameConditionInfo.conditionType = _con["condition_type"].ToString ();              
            }
            
            if(_con["value"] != null && _con["value"].ToString() != string.Empty)
            {
              // The literal "N" means there is no condition. It is stored as OPERATOR.None with
              // value 0 instead of being parsed.
              if(_con["value"].ToString() != "N")
              {
                // The order of checks matters: ">=" and "<=" must be tested before ">" and "<",
                // because IndexOf(">") also finds the ">" inside ">=". If no symbol is found, the
                // operator keeps its starting value.
                if(_con["value"].ToString().IndexOf(">=") != -1)
                {
                  inGameConditionInfo.conditionOperator = OPERATOR.Abobe;
                }
                else if(_con["value"].ToString().IndexOf("<=") != -1)
                {
                  inGameConditionInfo.conditionOperator = OPERATOR.Below;
                }
                else if(_con["value"].ToString().IndexOf(">") != -1)
                {
                  inGameConditionInfo.conditionOperator = OPERATOR.Lager;
                }
                else if(_con["value"].ToString().IndexOf("<") != -1)
                {
                  inGameConditionInfo.conditionOperator = OPERATOR.Smaller;
                }
                else if(_con["value"].ToString().IndexOf("=") != -1)
                {
                  inGameConditionInfo.conditionOperator = OPERATOR.Equal;
                }

                string number = string.Empty;
                //숫자 추출
                MatchCollection rem = Regex.Matches(_con["value"].ToString(), "[0-9]");                        
                foreach (Match phoneM in rem)
                  number += phoneM.Value;

                // If the value holds no digits, for example ">=", number stays empty and int.Parse
                // throws FormatException.
                inGameConditionInfo.conditionValue = int.Parse(number);
              }
              else
              {
                inGameConditionInfo.conditionOperator = OPERATOR.None;
                inGameConditionInfo.conditionValue = 0;
              }							
            }

            if(_con["count"] != null && _con["count"].ToString() != string.Empty)
            {
              inGameConditionInfo.count = int.Parse (_con["count"].ToString ());
            }		

            if(_con["last_dance_score"] != null && _con["last_dance_score"].ToString() != string.Empty)
            {
              string _last_dance_score = _con["last_dance_score"].ToString ();

              // When the text contains "/", the first character is dropped. For example, "/500"
              // becomes "500". The rest must still be a plain integer for int.Parse.
              if(_con["last_dance_score"].ToString().Contains("/"))
              {
                _last_dance_score = _last_dance_score.Substring(1, _last_dance_score.Length-1);
              }

              inGameConditionInfo.lastDanceScore = int.Parse (_last_dance_score);
            }		           

            DiscoPandaGamePlatform.inGameConditionInfoList.Add(inGameConditionInfo);
          }
        }

        // recharge
        if(datas["recharge_settings"] != null && datas["recharge_settings"].ToString() != string.Empty)
        {
          ArrayList recharge = datas["recharge_settings"] as ArrayList;
          foreach(Hashtable settingInfo in recharge)
          {
            RECHARGESETTINGINFO rechSettingInfo = new RECHARGESETTINGINFO();
            // id, reward_type and reward_amount are required on every recharge entry.
            rechSettingInfo.id = settingInfo["id"].ToString();

            // A reward_type other than "coin", "cash" or "energy" leaves rewardType at the value a
            // new RECHARGESETTINGINFO starts with.
            if(settingInfo["reward_type"].ToString() == "coin")
            {
              rechSettingInfo.rewardType = REWARDTYPE.COIN;
            }
            else if(settingInfo["reward_type"].ToString() == "cash")
            {
              rechSettingInfo.rewardType = REWARDTYPE.CASH;
            }
            else if(settingInfo["reward_type"].ToString() == "energy")
            {
              rechSettingInfo.rewardType = REWARDTYPE.ENERGY;
            }
            rechSettingInfo.rewardAmount = int.Parse(settingInfo["reward_amount"].ToString());

            DiscoPandaGamePlatform.rechargeSettingInfoList.Add(rechSettingInfo);
          }
        }

        //cookieoven_settings
        if(datas["cookieoven_settings"] != null && datas["cookieoven_settings"].ToString() != string.Empty)
        {
          ArrayList cookieoven = datas["cookieoven_settings"] as ArrayList;
          foreach(Hashtable cookieovenSetting in cookieoven)
          {
            // cookieOvenInfoList is not among the lists cleared at the top, so each call appends
            // these entries to whatever the list already holds. reward_type, reward_amount and
            // probability are required.
            COOKIEOVENINFO cookieovenInfo = new COOKIEOVENINFO();
            if(cookieovenSetting["reward_type"].ToString() == "coin")
            {
              cookieovenInfo.rewardType = REWARDTYPE.COIN;
            }
            else if(cookieovenSetting["reward_type"].ToString() == "cash")
            {
              cookieovenInfo.rewardType = REWARDTYPE.CASH;
            }
            else if(cookieovenSetting["reward_type"].ToString() == "energy")
            {
              cookieovenInfo.rewardType = REWARDTYPE.ENERGY;
            }
            cookieovenInfo.rewardAmount = int.Parse(cookieovenSetting["reward_amount"].ToString());
            cookieovenInfo.probability = int.Parse(cookieovenSetting["probability"].ToString());

            DiscoPandaGamePlatform.cookieOvenInfoList.Add(cookieovenInfo);
          }
        }

        //version
        if(datas["client_versions"] != null && datas["client_versions"].ToString() != string.Empty)
        {
          // The entry is matched by "ios" or "android" according to the running platform. On any
          // other platform the server version is first set to the local CLIENT_VERSION. After
          // that, only an entry whose os_type is an empty string could replace it.
          string osType = string.Empty;
          ArrayList client_versions = datas["client_versions"] as ArrayList;

          if(Application.platform == RuntimePlatform.IPhonePlayer)
          {
            osType = "ios";
          }
          else if(Application.platform == RuntimePlatform.Android)
          {
            osType = "android";
          }
          else
          {
            DiscoPandaGamePlatform.CLIENT_VERSION_FROM_SERVER = DiscoPandaGamePlatform.CLIENT_VERSION;
          }

          foreach(Hashtable client_version in client_versions)
          {
            // The first matching entry wins, and break ignores any later entry with the same
            // os_type.
            if(client_version["os_type"].ToString() == osType)
            {
              DiscoPandaGamePlatform.CLIENT_VERSION_FROM_SERVER = float.Parse(client_version["version"].ToString());

              break;              
            }
          }
        }

        //review_reward
        if(datas["review_reward"] != null && datas["review_reward"].ToString() != string.Empty)
        {
          Hashtable review_reward = datas["review_reward"] as Hashtable;

          // Coin, cash and energy are checked in that order, and each one overwrites both type and
          // amount. If the server sends both coin 100 and cash 5, the result is CASH with amount
          // 5.
          if(review_reward["coin"] != null && review_reward["coin"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.reviewRewardInfo.type = REWARDTYPE.COIN;
            DiscoPandaGamePlatform.reviewRewardInfo.amount = int.Parse(review_reward["coin"].ToString());
          }

          if(review_reward["cash"] != null && review_reward["cash"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.reviewRewardInfo.type = REWARDTYPE.CASH;
            DiscoPandaGamePlatform.reviewRewardInfo.amount = int.Parse(review_reward["cash"].ToString());
          }

          if(review_reward["energy"] != null && review_reward["energy"].ToString() != string.Empty)
          {
            DiscoPandaGamePlatform.reviewRewardInfo.type = REWARDTYPE.ENERGY;
            DiscoPandaGamePlatform.reviewRewardInfo.amount = int.Parse(review_reward["energy"].ToString());
          }
        }

        //game_settings
        if(datas["game_settings"] != null && datas["game_settings"].ToString() != string.Empty)
        {
          // The settings map is cleared only when this section is present. Without it, settings
          // from an earlier call stay in place.
          DiscoPandaGamePlatform.downloadedSettings.Clear();
          bool clanGrandPrixMessageDownloaded = false;

          ArrayList game_settings = datas["game_settings"] as ArrayList;
          foreach(Hashtable game_setting in game_settings)
          {
            // The two-character sequence backslash-n in the value is turned into a real newline
            // before storing. The id is parsed as int and used as the key.
            DiscoPandaGamePlatform.downloadedSettings.Add(int.Parse(game_setting["id"].ToString()), game_setting["value"].ToString().Replace("\\n", "\n"));

            // The setting with id 4000 is also kept in PlayerPrefs under
            // "LastWeekChampionClanTalk", so it can be read outside this static map.
            if (int.Parse(game_setting["id"].ToString()) == 4000)
            {
              PlayerPrefs.SetString("LastWeekChampionClanTalk", game_setting["value"].ToString().Replace("\\n", "\n"));
              clanGrandPrixMessageDownloaded = true;
            }
          }

          // When the list no longer includes id 4000, the stored message is deleted. This keeps
          // PlayerPrefs matching the latest server list.
          if (!clanGrandPrixMessageDownloaded && PlayerPrefs.HasKey("LastWeekChampionClanTalk"))
          {
            PlayerPrefs.DeleteKey("LastWeekChampionClanTalk");
          }
        }

        //load fresca event info
        if (datas["loadfresca"] != null && datas["loadfresca"].ToString() != string.Empty) 
        {
          // As with game settings, the list is cleared only when a new "loadfresca" section
          // arrives.
          DiscoPandaGamePlatform.loadFrescaEventList.Clear ();

          ArrayList loadFrescaArray = datas ["loadfresca"] as ArrayList;

          foreach (Hashtable load in loadFrescaArray) 
          {
            LOADFRESCAEVENTINFO loadFresca = new LOADFRESCAEVENTINFO ();
            // id, image_URL, page, prob, scheme, show_frequency and reward_frequency are required
            // on each entry. The numeric ones must be integers.
            loadFresca.eventID = int.Parse(load ["id"].ToString ());
            loadFresca.imageURL = load ["image_URL"].ToString ();
            loadFresca.page = load ["page"].ToString ();
            loadFresca.prob = int.Parse(load ["prob"].ToString ());
            loadFresca.scheme = load ["scheme"].ToString ();
            loadFresca.frequency = int.Parse (load ["show_frequency"].ToString ());
            loadFresca.rewardFrequency = int.Parse (load ["reward_frequency"].ToString ());

            // The five condition and value pairs are optional strings. Each field is checked on
            // its own, so a condition can be stored without its value or the other way round.
            if (load ["condition1"] != null && load ["condition1"].ToString() != string.Empty)
              loadFresca.condition1 = load ["condition1"].ToString ();

            if (load ["condition1_value"] != null && load ["condition1_value"].ToString() != string.Empty)
              loadFresca.condition1Value = load ["condition1_value"].ToString ();

            if (load ["condition2"] != null && load ["condition2"].ToString() != string.Empty)
              loadFresca.condition2 = load ["condition2"].ToString ();

            if (load ["condition2_value"] != null && load ["condition2_value"].ToString() != string.Empty)
              loadFresca.condition2Value = load ["condition2_value"].ToString ();

            if (load ["condition3"] != null && load ["condition3"].ToString() != string.Empty)
              loadFresca.condition3 = load ["condition3"].ToString ();

            if (load ["condition3_value"] != null && load ["condition3_value"].ToString() != string.Empty)
              loadFresca.condition3Value = load ["condition3_value"].ToString ();

            if (load ["condition4"] != null && load ["condition4"].ToString() != string.Empty)
              loadFresca.condition4 = load ["condition4"].ToString ();

            if (load ["condition4_value"] != null && load ["condition4_value"].ToString() != string.Empty)
              loadFresca.condition4Value = load ["condition4_value"].ToString ();

            if (load ["condition5"] != null && load ["condition5"].ToString() != string.Empty)
              loadFresca.condition5 = load ["condition5"].ToString ();

            if (load ["condition5_value"] != null && load ["condition5_value"].ToString() != string.Empty)
              loadFresca.condition5Value = load ["condition5_value"].ToString ();

            DiscoPandaGamePlatform.loadFrescaEventList.Add (loadFresca);
          }
        }
      }
      else 
      {
        // The server's status text is passed to CompressErrorCode, and what it returns is stored
        // under "errorCode" next to Fail.
        result.Add("status", STATUS.Fail);
        result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
      }
    }
    else 
    {
      result.Add("status", STATUS.Fail);
    }

    // Static state has already been updated when this returns. The caller reads only the status,
    // any error code and any changed data-version ids from this table.
    return result;
  }
}
