/*
 * Sends a gift to the user's clan group after a confirm modal and tracks whether gifting is
 * allowed. CanGift keeps the local flag, user info, sub image and matching ranking entry in step.
 * SendSuccess turns gifting off after a send or for certain error codes, and clicks while it is
 * off only show a wait message for two seconds.
 */
using UnityEngine;
using WELROFEN;
using ZalreLia.RGA;
public class PandaUIButtonSendGroupEnergy : PandaUIButtonOpenModal
{
    private ObnenixConfirmModal obnenix;
    public GameObject subImage;
    public Material canGiftSub;
    public Material cantGiftSub;
    /// <summary>
    /// Public static and shared by every instance; this class only clears it, and SendSuccess reads
    /// it to choose the failure notice.
    /// </summary>
    public static string errorCode;
    private bool m_CanGiftValue = true;
    public int friendNumber;
    public Notice m_Notice;
    public GameObject waitMSG;
    protected override void Start()
    {
        base.Start();
        waitMSG.renderer.enabled = false;
        CanGift(LCSocialPlatform.myUserInfo.bjGiftAvailability);
        errorCode = string.Empty;
        
    }
    private void MSGOff()
    {
        waitMSG.renderer.enabled = false;
    }
    protected override void ButtonClicked()
    {
        
        if (!gameObject.renderer.enabled)
            return;

        if (m_CanGiftValue == false)
        {
            waitMSG.renderer.enabled = true;
            Invoke("MSGOff", 2);
        }
        else
        {
            ConfirmModal modal = Instantiate(confirmModalPrefab) as ConfirmModal;
            modal.modalConfirmCallback = GotConfirmFromModal;
            obnenix = modal.GetComponent<ObnenixConfirmModal>();
            // Random.Range with ints excludes the maximum, so textIndex is 1, 2 or 3; it is later
            // passed to SendGiftToClanGroup.
            obnenix.textIndex = Random.Range(1, 4);
            obnenix.changeText = LCSocialPlatform.myUserInfo.userName;
            obnenix.m_Type = SOCIALMESSAGETYPE.GROUPGIFT;
            obnenix.TextInit();
            obnenix.textTitle.text = string.Format(PandaUITextMesh.GetText(2236),PandaUITextMesh.GetServerText(5000));
            obnenix.textBody.text = LCSocialPlatform.myUserInfo.userName;
            LCSocialPlatform.LoadUserProfileImage(PLATFORM.AfreecaTV, obnenix.picture, LCSocialPlatform.myUserInfo.userId, false);
        }
    }

    protected override void GotConfirmFromModal()
    {
        GameManager.ShotLoadingScreenOn();
        // Cleared before the send so SendSuccess sees only a code set for this request.
        errorCode = string.Empty;
        LCSocialPlatform.SendGiftToClanGroup(SendSuccess, LCSocialPlatform.myUserInfo.userName, obnenix.obnenixMessage, obnenix.textIndex);
    }

    public void CanGift(bool canGiftValue)
    {
        m_CanGiftValue = canGiftValue;
        LCSocialPlatform.myUserInfo.bjGiftAvailability = canGiftValue;
        if (canGiftValue)
            subImage.renderer.material = canGiftSub;
        else
            subImage.renderer.material = cantGiftSub;

        // The ranking entry is updated only when friendNumber is a valid index with a non-null
        // entry, so an out-of-range friendNumber leaves the list untouched.
        if (friendNumber >= 0 && friendNumber < LCSocialPlatform.RankingList.Count && LCSocialPlatform.RankingList[friendNumber] != null)
            LCSocialPlatform.RankingList[friendNumber].canGift = canGiftValue;
    }

    /// <summary>
    /// Changes only the local flag, not the sub image, user info or ranking entry that CanGift also
    /// updates.
    /// </summary>
    public void CanPushObnenix(bool canPush)
    {
        m_CanGiftValue = canPush;
    }

    void SendSuccess(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        GameManager.LoadingScreenOff();
        Debug.Log("send success : " + isSuccess);
        // An empty code shows a generic notice and leaves gifting on. "703" and "810" show their
        // own notices and turn gifting off, "TimeLimit" turns it off silently, and any other code
        // only closes the loading screen. A success also turns gifting off.
        if (isSuccess == false)
        {
            if (errorCode == string.Empty)
            {
                Notice modal = Instantiate(m_Notice) as Notice;
                modal.textTitle.text = PandaUITextMesh.GetText(5000);
                modal.textBody.text = PandaUITextMesh.GetText(5006);
            }
            else if (errorCode == "703")
            {
                Notice modal = Instantiate(m_Notice) as Notice;
                modal.textTitle.text = PandaUITextMesh.GetText(2213);
                modal.textBody.text = PandaUITextMesh.GetText(2243);
                CanGift(false);
            }
            else if (errorCode == "810")
            {
                Notice modal = Instantiate(m_Notice) as Notice;
                modal.textTitle.text = PandaUITextMesh.GetText(5000);
                modal.textBody.text = PandaUITextMesh.GetText(5020);
                CanGift(false);
            }
            else if (errorCode == "TimeLimit")
            {
                CanGift(false);
            }
        }
        else
        {
            CanGift(false);
        }

    }

}
