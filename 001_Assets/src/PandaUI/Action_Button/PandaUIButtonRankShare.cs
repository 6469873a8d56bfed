/*
 * A rank-list button that lets the player brag to the friend at RankingList[friendNumber]. A click
 * opens a confirm modal filled with a random message variant, the friend's name and the player's
 * picture. Confirming sends the brag with that same variant and shows the loading screen.
 * SendSuccess hides the loading screen, disables the button on success and shows a result notice.
 */
using UnityEngine;


public class PandaUIButtonRankShare : PandaUIButtonOpenModal {

    public Notice m_SuccessNotice;

    /// <summary>
    /// Index into LCSocialPlatform.RankingList, set from a row's rank by RankShareInfo.SetRanking.
    /// </summary>
    public int friendNumber = 0;

    public bool m_CanShare = true;

    public Material m_CanRankShare;
    public Material m_CantRankShare;

    /// <summary>
    /// Kept from the click so GotConfirmFromModal sends the same textIndex the modal displayed.
    /// </summary>
    private ObnenixConfirmModal obnenix;

    protected override void ButtonClicked()
    {
        if (m_CanShare == false) return;

        ConfirmModal C = Instantiate(confirmModalPrefab) as ConfirmModal;

        #region NEW_KAKAOTALK
        C.modalConfirmCallback = GotConfirmFromModal;

        obnenix = C.GetComponent<ObnenixConfirmModal>();

        // Random.Range with ints excludes the upper bound, so the variant is 1, 2 or 3.
        obnenix.textIndex = Random.Range(1, 4);
        obnenix.changeText = GameManager.myLastRankedScore.ToString();

        obnenix.m_Type = SOCIALMESSAGETYPE.RANKBRAG;

        obnenix.TextInit();

        obnenix.textTitle.text = string.Format(PandaUITextMesh.GetText(2123), LCSocialPlatform.RankingList[friendNumber].userName);
        obnenix.textBody.text = LCSocialPlatform.myUserInfo.userName;
        LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, obnenix.picture, LCSocialPlatform.myUserInfo.userId, false);
        #endregion
    }

    protected override void GotConfirmFromModal() 
    {
        LCSocialPlatform.SendBragMessage(SendSuccess, LCSocialPlatform.RankingList[friendNumber].userId, GameManager.myLastRankedScore, LCSocialPlatform.myUserInfo.level, obnenix.textIndex);
        GameManager.ShotLoadingScreenOn(true, -20f);
    }

    /// <summary>
    /// Updates the click guard, the button material and the list entry's canBrag flag together so
    /// they stay in step.
    /// </summary>
    public void CanShare(bool canShareValue) 
    {
        this.m_CanShare = canShareValue;
       
        if (canShareValue == true) 
		{
          
            this.renderer.material = m_CanRankShare;
        } 
		else 
		{
      
            this.renderer.material = m_CantRankShare;
        }
        
        LCSocialPlatform.RankingList[friendNumber].canBrag = canShareValue;
    }

    void SendSuccess(SOCIALPROTOCOL protocol, bool isSuccess) 
    {
        GameManager.LoadingScreenOff();
        
        Debug.Log("Is BragMessage Callback" + isSuccess + "   " + LCSocialPlatform.myUserInfo.BragToFriendCoinReward + "   " + LCSocialPlatform.myUserInfo.BragToFriendCashReward + "   " + LCSocialPlatform.myUserInfo.BragToFriendEnergyReward);
        
        // A sent brag disables further sharing to this friend, while a failure leaves the button
        // enabled for a retry.
        CanShare(!isSuccess);

        if (isSuccess == false) 
        {
            // A failure reuses the same notice prefab with fixed failure texts.
            Notice notice = Instantiate(m_SuccessNotice) as Notice;

            notice.textTitle.text = PandaUITextMesh.GetText(5000);

            notice.textBody.text = PandaUITextMesh.GetText(5006);
        } 
        else 
        {
            // -1 marks a reward kind as not granted. Only the first granted kind, in the order
            // coin, cash, energy, is reported, and with none granted no notice appears.
            if (LCSocialPlatform.myUserInfo.BragToFriendCoinReward != -1) 
            {
                Notice notice = Instantiate(m_SuccessNotice) as Notice;
                
                notice.textTitle.text = PandaUITextMesh.GetText(2018);

                notice.textBody.text = string.Format(PandaUITextMesh.GetText(2124),
                                                     LCSocialPlatform.RankingList[friendNumber].userName,
                                                     PandaUITextMesh.GetText(3001),
                                                     LCSocialPlatform.myUserInfo.BragToFriendCoinReward);
            } 
            else if (LCSocialPlatform.myUserInfo.BragToFriendCashReward != -1)
            {
                Notice notice = Instantiate(m_SuccessNotice) as Notice;
                
                notice.textTitle.text = PandaUITextMesh.GetText(2018);

                notice.textBody.text = string.Format(PandaUITextMesh.GetText(2124),
                                                     LCSocialPlatform.RankingList[friendNumber].userName,
                                                     PandaUITextMesh.GetText(3000),
                                                     LCSocialPlatform.myUserInfo.BragToFriendCashReward);
            } 
            else if (LCSocialPlatform.myUserInfo.BragToFriendEnergyReward != -1) 
            {
                Notice notice = Instantiate(m_SuccessNotice) as Notice;

                notice.textTitle.text = PandaUITextMesh.GetText(2018);

                notice.textBody.text = string.Format(PandaUITextMesh.GetText(2124),
                                                     LCSocialPlatform.RankingList[friendNumber].userName,
                                                     PandaUITextMesh.GetText(3002),
                                                     LCSocialPlatform.myUserInfo.BragToFriendEnergyReward);
            }

            // Counted on every success, including when no reward notice was shown.
            ++RankShareScroll.flrData_BragSentNum;
        }
    }
}
