/*
 * A ranking-list button for sending an energy gift to another user. A click checks the connection,
 * the slot index and visibility, then either flashes a wait message when gifting is blocked or
 * opens a confirm modal filled with a random text variant, the sender's name and picture.
 * Confirming builds a push message, sends the gift request to the server and logs an analytics
 * event. The server callback then marks the target as no longer giftable. friendNumber indexes
 * RankingList on the PANDA tab and topUserList on any other tab.
 */
using System.Collections;
using UnityEngine;
using WELROFEN;
using ZalreLia.RGA;
public class PandaUIButtonSendEnergy : PandaUIButtonOpenModal
{
    private ObnenixConfirmModal obnenix;
    public GameObject subImage;
    public Material cantPush;
    public Material canGiftSub;
    public Material cantGiftSub;
    public int friendNumber;
    public Notice m_Notice;
    /// <summary>
    /// Starts true. Both CanGift and CanPushObnenix overwrite it, so whichever ran last decides
    /// whether a click opens the modal.
    /// </summary>
    private bool m_CanGiftValue = true;
    public GameObject waitMSG;
    public SocialUserInfo userInfo;
    public static string errorCode = string.Empty;
    protected override void Start()
    {
        base.Start();
        waitMSG.renderer.enabled = false;
    }
    private void MSGOff()
    {
           waitMSG.renderer.enabled = false;
    }

    protected override void ButtonClicked()
    {
        if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
        {
            GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000),PandaUITextMesh.GetText(5012));
            return;
        }
        // -1 marks a slot with no user, so nothing below indexes a list with it.
        if (friendNumber == -1)
            return;

        if (!gameObject.renderer.enabled)
            return;
        if (m_CanGiftValue == false)
        {     
            waitMSG.renderer.enabled = true;
            // Invoke looks the method up by name after 2 seconds, so renaming MSGOff breaks the
            // hide without a compile error.
            Invoke("MSGOff", 2);
        }
        else
        {
            ConfirmModal modal = Instantiate(confirmModalPrefab) as ConfirmModal;
            modal.modalConfirmCallback = GotConfirmFromModal;
            obnenix = modal.GetComponent<ObnenixConfirmModal>();
            // The int overload excludes the upper bound, giving 1, 2 or 3. GotConfirmFromModal
            // reuses this index, so the push text matches the variant shown.
            obnenix.textIndex = Random.Range(1,4);
            obnenix.changeText =    LCSocialPlatform.myUserInfo.userFirstName;
            obnenix.m_Type = SOCIALMESSAGETYPE.GIFT;
            obnenix.TextInit();

            if (RankingScroll.m_IsClanRankTab == RankingScroll.IS_CLAN_RANK_TYPE.PANDA)
                obnenix.textTitle.text = string.Format(PandaUITextMesh.GetText(2010), LCSocialPlatform.RankingList[friendNumber].userName);
            else
                obnenix.textTitle.text = string.Format(PandaUITextMesh.GetText(2010), LCSocialPlatform.topUserList[friendNumber].userName);
            obnenix.textBody.text = LCSocialPlatform.myUserInfo.userFirstName;
            LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.Facebook, obnenix.picture, LCSocialPlatform.myUserInfo.profileUrl, false);
        }
    }

    protected override void GotConfirmFromModal()
    {
        GameManager.ShotLoadingScreenOn();
        // The message id is 200 plus the numeric value of the message type, with the variant
        // chosen in ButtonClicked.
        string text = IXNEBEX.LocaleTextManager.GetPushMessage(200 + (int)obnenix.m_Type, obnenix.textIndex);
        text = text.Replace("[SenderName]", LCSocialPlatform.myUserInfo.userFirstName);

        Debug.Log("PandaUIButtonSendEnergy.GotConfirmModal.friendNumber = " + friendNumber.ToString());
        Debug.Log("PandaUIButtonSendEnergy.GotConfirmModal.friendListCount = " + LCSocialPlatform.RankingList.Count.ToString());
        for (int i = 0; i < LCSocialPlatform.RankingList.Count; i++)
        {
            Debug.Log("PandaUIButtonSendEnergy.GotConfirmModal.userID = " + LCSocialPlatform.RankingList[i].userId);
            Debug.Log("PandaUIButtonSendEnergy.GotConfirmModal.userName = " + LCSocialPlatform.RankingList[i].userName);
        }
        // Newlines in the message are turned into "|" before it is sent.
        text = text.Replace("\n", "|");

        // The tab is read again here, not stored at click time, so the target comes from whichever
        // list is active at confirmation.
        var targetUserId = (RankingScroll.m_IsClanRankTab == RankingScroll.IS_CLAN_RANK_TYPE.PANDA) ? LCSocialPlatform.RankingList[friendNumber].userId : LCSocialPlatform.topUserList[friendNumber].userId;
        IXNEBEX.Server.Request.Message.SendEnergyGift(SendCallback, targetUserId, text);

        // This event is sent as soon as the request goes out, before SendCallback sees the
        // server's answer.
        RGAnalyticsManager.SendEvent("Gift_Dumplings", targetUserId + ";" + "Success");
    }

    /// <summary>
    /// The flag, the button material and the user's entry in the active list are all updated
    /// together.
    /// </summary>
    public void CanGift(bool canGiftValue)
    {
        m_CanGiftValue = canGiftValue;
        if (canGiftValue)
            subImage.renderer.material = canGiftSub;
        else
            subImage.renderer.material = cantGiftSub;

        if (RankingScroll.m_IsClanRankTab == RankingScroll.IS_CLAN_RANK_TYPE.PANDA)
            LCSocialPlatform.RankingList[friendNumber].canGift = canGiftValue;
        else
            LCSocialPlatform.topUserList[friendNumber].canGift = canGiftValue;
    }

    /// <summary>
    /// A true value only sets the flag and list entry; the current material is left as it is.
    /// </summary>
    public void CanPushObnenix(bool canPush)
    {
        m_CanGiftValue = canPush;
        if(canPush == false)
            subImage.renderer.material = cantPush;
        if (RankingScroll.m_IsClanRankTab == RankingScroll.IS_CLAN_RANK_TYPE.PANDA)
            LCSocialPlatform.RankingList[friendNumber].canPushObnenix = canPush;
        else
            LCSocialPlatform.topUserList[friendNumber].canPushObnenix = canPush;


    }

    void SendCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
    {
        switch (returnType)
        {
            // TryAgain returns without turning off the loading screen opened in
            // GotConfirmFromModal.
            case WELROFEN.LCRestAPIResultType.TryAgain:
                break;
            case LCRestAPIResultType.Success:
                GameManager.LoadingScreenOff();
                // Only a non-empty "status" value is inspected. Any status containing "success"
                // marks the gift as used both in userInfo and in the list entry.
                if (returnTable != null && returnTable["status"] != null && returnTable["status"].ToString() != string.Empty)
                {
                    if (returnTable["status"].ToString().Contains("success"))
                    {
                        if (userInfo != null)
                            userInfo.canGift = false;
                        CanGift(false);
                    }
                    else if (returnTable["status"].ToString().Contains("failed_"))
                    {

                    }
                    GameManager.LoadingScreenOff();
                }
                else
                {

                }
                break;
            default:
                GameManager.LoadingScreenOff();
                break;
        }
    }

}
