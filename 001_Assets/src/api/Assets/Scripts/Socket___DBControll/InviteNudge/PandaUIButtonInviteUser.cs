/*
 * Per-row button that invites or nudges one friend. A click opens a confirm modal with the
 * friend's name, a random message index and the player's own name and picture; confirming sends
 * through LCSocialPlatform behind the loading screen. SendSuccess shows a Notice, disables the
 * row, adds the reward from the matching recharge setting to coin or energy, and in invite mode
 * requests each event reward tier whose threshold is reached. RestAPICallback opens a reward
 * window for each successful request. friendNumber and inviteOrNudge pick the list entry that
 * every step reads and writes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PandaUIButtonInviteUser : PandaUIButtonOpenModal
{
    /// <summary>
    /// Zero-based index into noAppFriendList in invite mode or RankingList in nudge mode, set by
    /// InviteUserInfo.SetFriendNumber.
    /// </summary>
    public int friendNumber;
    public bool inviteOrNudge;

    /// <summary>
    /// When false, clicks are ignored.
    /// </summary>
    public bool m_IsCan = true;

    public Notice m_NoticePrefab;
    public EventRewardWindow m_EventRewardWindowPrefab;

    /// <summary>
    /// In either mode, m_Can and m_Cant are used when the matching recharge setting rewards energy,
    /// and m_NudgeCan and m_NudgeCant when it rewards coins.
    /// </summary>
    public Material m_Can;
    public Material m_Cant;

    public Material m_NudgeCan;
    public Material m_NudgeCant;
    
    /// <summary>
    /// Modal from the latest click; GotConfirmFromModal reads its textIndex, so the message sent is
    /// the one the player saw.
    /// </summary>
    private ObnenixConfirmModal obnenix;

    protected override void ButtonClicked()
    {
        if (m_IsCan == false)
            return;
        ConfirmModal confirm = Instantiate(confirmModalPrefab) as ConfirmModal;
        
        confirm.modalConfirmCallback = this.GotConfirmFromModal;

        // The confirm modal prefab needs an ObnenixConfirmModal component; if it has none, obnenix
        // is null and the lines below throw.
        obnenix = confirm.GetComponent<ObnenixConfirmModal>();
        
        
        // The int overload of Random.Range excludes the upper bound, so the index is 1, 2 or 3; it
        // is sent along with the invite or nudge.
        obnenix.textIndex = Random.Range(1, 4);

        if(inviteOrNudge)
        {
            obnenix.changeText = LCSocialPlatform.noAppFriendList[friendNumber].userName;
            obnenix.textTitle.text = string.Format(PandaUITextMesh.GetText(2016), obnenix.changeText);
            obnenix.m_Type = SOCIALMESSAGETYPE.INVITE;
        }
        else
        {
            obnenix.changeText = LCSocialPlatform.RankingList[friendNumber].userName;
            obnenix.textTitle.text = string.Format(PandaUITextMesh.GetText(2017), obnenix.changeText);
            obnenix.m_Type = SOCIALMESSAGETYPE.NUDGE;

            // In nudge mode this event is logged when the modal opens, before any confirmation.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            dictionary.Add("NudgeCount", LCSocialPlatform.myUserInfo.EventCount_NudgeCount.ToString());


            LCFlurry.LogFlurryWithParameters("Social_NudgeFriend", false, dictionary);
        }

        

        obnenix.TextInit();

        // Set after TextInit, so the player's name replaces anything TextInit wrote into textBody.
        obnenix.textBody.text = LCSocialPlatform.myUserInfo.userName;
        LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, obnenix.picture, LCSocialPlatform.myUserInfo.profileUrl, false);
    }

    /// <summary>
    /// Sends to the list entry at friendNumber with SendSuccess as the callback; SendSuccess clears
    /// the loading screen shown here.
    /// </summary>
    protected override void GotConfirmFromModal()
    {
        
        if(inviteOrNudge)
        {
            LCSocialPlatform.InviteFriend(new SocialPlaformCallback(SendSuccess), LCSocialPlatform.noAppFriendList[friendNumber].userId, obnenix.textIndex);
        }
        else
        {
            LCSocialPlatform.SendNudgeMessage(new SocialPlaformCallback(SendSuccess), LCSocialPlatform.RankingList[friendNumber].userId, obnenix.textIndex);
        }
        
        GameManager.ShotLoadingScreenOn();        
    }

    /// <summary>
    /// Stores the flag, picks the material, and writes the flag back into the list entry so
    /// AddFriendList_Invite or AddFriendList_Nudge skips the friend when the list is built again.
    /// The material comes from the first recharge setting with id "103" for invites or "102" for
    /// nudges; if none matches, or its reward type is neither COIN nor ENERGY, the material stays
    /// unchanged.
    /// </summary>
    public void CanInviteOrNudge(bool canValue)
    {
        m_IsCan = canValue;

        if( inviteOrNudge )
        {
            foreach (RECHARGESETTINGINFO RechargePackageData in DiscoPandaGamePlatform.rechargeSettingInfoList)
            {
                if (RechargePackageData.id == "103")
                {
                    if (RechargePackageData.rewardType == REWARDTYPE.COIN)
                    {
                        if( canValue )
                        {
                            renderer.material = m_NudgeCan;    
                        }
                        else
                        {
                            renderer.material = m_NudgeCant;    
                        }
                    }
                    else if (RechargePackageData.rewardType == REWARDTYPE.ENERGY)
                    {
                        if( canValue )
                        {
                            renderer.material = m_Can;    
                        }
                        else
                        {
                            renderer.material = m_Cant;
                        }
                    }
                    break;
                }
            }
        }
        else
        {
            foreach (RECHARGESETTINGINFO RechargePackageData in DiscoPandaGamePlatform.rechargeSettingInfoList)
            {
            
                if (RechargePackageData.id == "102")
                {
                    if (RechargePackageData.rewardType == REWARDTYPE.COIN)
                    {
                        if( canValue )
                        {
                            renderer.material = m_NudgeCan;    
                        }
                        else
                        {
                            renderer.material = m_NudgeCant;    
                        }
                    
                    }
                    else if (RechargePackageData.rewardType == REWARDTYPE.ENERGY)
                    {
                        if( canValue )
                        {
                            renderer.material = m_Can;    
                        }
                        else
                        {
                            renderer.material = m_Cant;
                        }
                    }
                    break;
                }
            }
        }

        
        // This write-back is what the canInvite and canNudge checks in InviteScroll read.
        if(inviteOrNudge)
        {
            LCSocialPlatform.noAppFriendList[friendNumber].canInvite = canValue;
        }
        else
        {
            LCSocialPlatform.RankingList[friendNumber].canNudge = canValue;
        }
        
    }

    /// <summary>
    /// Callback for both the invite and the nudge send; isSuccess decides between a failure notice
    /// and granting the reward.
    /// </summary>
    void SendSuccess(SOCIALPROTOCOL protocol, bool isSuccess)
    {

        Debug.Log("inviteOrNudge = " + inviteOrNudge );
        Debug.Log(" send success : " + isSuccess);
        GameManager.LoadingScreenOff();

        Notice instance = Instantiate(m_NoticePrefab) as Notice;
        
        // Keeps the notice's x and y but sets its z to 15 below the button's z.
        instance.transform.position = new Vector3(instance.transform.position.x, instance.transform.position.y, this.transform.position.z - 15);
	        

        if (!isSuccess)
        {
            instance.textTitle.text = PandaUITextMesh.GetText(5000);
            instance.textBody.text = PandaUITextMesh.GetText(5006);
        }
        else
        {
            // Disables the button and marks the list entry, so this friend isn't offered again.
            CanInviteOrNudge(false);

            if(inviteOrNudge)
            {
                instance.textTitle.text = PandaUITextMesh.GetText(2018);
                // The reward from the first setting with id "103" is added locally to coin or
                // currentEnergy and shown in the text; for example, rewardAmount 2 of type ENERGY
                // raises currentEnergy by 2.
                foreach (RECHARGESETTINGINFO RechargePackageData in DiscoPandaGamePlatform.rechargeSettingInfoList)
                {
                    if (RechargePackageData.id == "103")
                    {
                        if (RechargePackageData.rewardType == REWARDTYPE.COIN)
                        {
                            instance.textBody.text = string.Format(PandaUITextMesh.GetText(2019), PandaUITextMesh.GetText(3001), RechargePackageData.rewardAmount);
                            LCSocialPlatform.myUserInfo.coin += RechargePackageData.rewardAmount;
                        }
                        else if (RechargePackageData.rewardType == REWARDTYPE.ENERGY)
                        {
                            instance.textBody.text = string.Format(PandaUITextMesh.GetText(2019), PandaUITextMesh.GetText(3002), RechargePackageData.rewardAmount);
                            LCSocialPlatform.myUserInfo.currentEnergy += RechargePackageData.rewardAmount;
                        }
                        break;
                    }
                }

                // Each invite-type event has three tiers, each with a threshold (eventParam1,
                // event2Param1, event3Param1) and an end flag. A tier is claimed when its
                // threshold is positive, the tier has not ended, and the threshold is at most
                // EventCount_InviteCount; several tiers can be claimed in one pass. Example:
                // thresholds 3, 10 and 20 with 10 invites claim tiers 1 and 2 and leave tier 3.
                if (EventSpecificVariables.EventInviteOn)
                {
                    for (int i = 0; i < LCPlatform.eventList.Count; ++i)
                    {
                        EVENTINFO tempEvent = LCPlatform.eventList[i];

                        if (tempEvent.eventType == EventSpecificVariables.EventType_Invite)
                        {
                            int inviteCount = LCSocialPlatform.myUserInfo.EventCount_InviteCount;

                            if (tempEvent.eventParam1 > 0 && !tempEvent.isEvent1End && tempEvent.eventParam1 <= inviteCount)
                            {
                                Debug.Log("RestAPI.singleton.GetEventReward Send EventID - " + tempEvent.id + "EventParam = " + 1);

                                // Marked ended and stored at index i before the request, so a
                                // later send cannot claim the same tier again.
                                tempEvent.isEvent1End = true;
                                LCPlatform.eventList[i] = tempEvent;

                                // The tier number goes along as the event parameter, and each
                                // request ends in RestAPICallback.
                                RestAPI.singleton.GetEventReward(new RestAPIReturnCallback(RestAPICallback), tempEvent.id, 1);
                                GameManager.ShotLoadingScreenOn();

                                Dictionary<string, string> invite5dictionary = new Dictionary<string, string>();
                                invite5dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                                invite5dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
                                invite5dictionary.Add("UserCount", "5");
                                invite5dictionary.Add("5CountUserLv", LCSocialPlatform.myUserInfo.level.ToString());

                                LCFlurry.LogFlurryWithParameters("Event_InvitationReward", false, invite5dictionary);
                            }

                            if (tempEvent.event2Param1 > 0 && !tempEvent.isEvent2End && tempEvent.event2Param1 <= inviteCount)
                            {
                                Debug.Log("RestAPI.singleton.GetEventReward Send EventID - " + tempEvent.id + "EventParam = " + 2);

                                tempEvent.isEvent2End = true;
                                LCPlatform.eventList[i] = tempEvent;

                                RestAPI.singleton.GetEventReward(new RestAPIReturnCallback(RestAPICallback), tempEvent.id, 2);
                                GameManager.ShotLoadingScreenOn();
                                
                                Dictionary<string, string> invite15dictionary = new Dictionary<string, string>();
                                invite15dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                                invite15dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
                                invite15dictionary.Add("UserCount", "15");
                                invite15dictionary.Add("15CountUserLv", LCSocialPlatform.myUserInfo.level.ToString());

                                LCFlurry.LogFlurryWithParameters("Event_InvitationReward", false, invite15dictionary);
                            }

                            if (tempEvent.event3Param1 > 0 && !tempEvent.isEvent3End && tempEvent.event3Param1 <= inviteCount)
                            {
                                Debug.Log("RestAPI.singleton.GetEventReward Send EventID - " + tempEvent.id + "EventParam = " + 3);

                                tempEvent.isEvent3End = true;
                                LCPlatform.eventList[i] = tempEvent;

                                RestAPI.singleton.GetEventReward(new RestAPIReturnCallback(RestAPICallback), tempEvent.id, 3);

                                // After the last tier the invite event is switched off, which
                                // stops these checks and makes InviteScroll drop its event panel
                                // and notices on the next load.
                                EventSpecificVariables.EventInviteOn = false;

                                GameManager.ShotLoadingScreenOn();

                                Dictionary<string, string> invite30dictionary = new Dictionary<string, string>();
                                invite30dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                                invite30dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
                                invite30dictionary.Add("UserCount", "30");
                                invite30dictionary.Add("30CountUserLv", LCSocialPlatform.myUserInfo.level.ToString());

                                LCFlurry.LogFlurryWithParameters("Event_InvitationReward", false, invite30dictionary);
                            }
                        }
                    }
                }


                // Logged after every successful invite, with the current invite count.
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
                dictionary.Add("NumberOfInvitation", LCSocialPlatform.myUserInfo.EventCount_InviteCount.ToString());

                LCFlurry.LogFlurryWithParameters("Social_InviteFriend", false, dictionary);

            }
            else
            {
                instance.textTitle.text = PandaUITextMesh.GetText(2018);
                // Same reward handling as for invites, using the setting with id "102".
                foreach (RECHARGESETTINGINFO RechargePackageData in DiscoPandaGamePlatform.rechargeSettingInfoList)
                {
                    if (RechargePackageData.id == "102")
                    {
                        if (RechargePackageData.rewardType == REWARDTYPE.COIN)
                        {
                            instance.textBody.text = string.Format(PandaUITextMesh.GetText(2020), PandaUITextMesh.GetText(3001), RechargePackageData.rewardAmount);
                            LCSocialPlatform.myUserInfo.coin += RechargePackageData.rewardAmount;  
                        }
                        else if (RechargePackageData.rewardType == REWARDTYPE.ENERGY)
                        {
                            instance.textBody.text = string.Format(PandaUITextMesh.GetText(2020), PandaUITextMesh.GetText(3002), RechargePackageData.rewardAmount);
                            LCSocialPlatform.myUserInfo.currentEnergy += RechargePackageData.rewardAmount;    
                        }
                        break;
                    }
                }
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());

                LCFlurry.LogFlurryWithParameters("Social_NudgeFriend", false, dictionary);
            }
        }
    }

    /// <summary>
    /// Handles each event reward response. FAIL_REQUEST_LIMIT shows a notice instead of the
    /// loading-screen error, and other failures show that error with errorCode appended when
    /// present. A success, or a response without a status, opens one EventRewardWindow, so claiming
    /// two tiers at once opens two windows.
    /// </summary>
    void RestAPICallback(Hashtable returnData)
    {
        GameManager.LoadingScreenOff();

        if( returnData.ContainsKey("status") )
        {
            if((int)returnData["status"] == (int)STATUS.FAIL_REQUEST_LIMIT )
            {
                Notice Limitinstance = Instantiate(m_NoticePrefab) as Notice;

                Limitinstance.transform.position = new Vector3(Limitinstance.transform.position.x, Limitinstance.transform.position.y, this.transform.position.z - 15);

                Limitinstance.textTitle.text = PandaUITextMesh.GetText(5000);
                Limitinstance.textBody.text = PandaUITextMesh.GetText(5002);

                return;
            }
            else if( (int)returnData["status"] != (int)STATUS.SUCCESS )
            {
                GameManager.loadingScreen.Error( (STATUS)(int)returnData["status"], "IU070GF:" + ( returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty ) );

                return;
            }
        }
        else    
        {
            Debug.Log("returnData[\"status\"] = null");
        }   
        Instantiate(m_EventRewardWindowPrefab);
    }
}
