/*
 * A black-market purchase popup built on ConfirmModal. Awake plays one of two opening sounds,
 * prices two buy buttons from DiscoPandaGamePlatform.hiddenShopInfo, and fills the user panel with
 * a ranking entry that scores above ScoreBar.score. Start makes every ParticleManager remove its
 * particles, and OnDestroy resets them after the base cleanup. Each Escape press closes a cash bar
 * modal, an enough-cash error window, or this popup itself.
 */
using UnityEngine;

public class ConfirmModal_BlackMarket : ConfirmModal
{
    public RankUpUserInfo userInfo;
    public PandaUIButtonBuyBlackMarket button1;
    public PandaUIButtonBuyBlackMarket button2;
    public Material mameMat;
    public Material pandaeriMat;
    public TextMesh textBody2;
    public GameObject rankObject;
    public GameObject rankOverPanda;

    private void Awake()
    {
        if (AudioPlayer.GetInstance())
        {
            if (Random.value < 0.5f)
            {
                AudioPlayer.GetInstance().PlaySoundFile("Game_BuySeconds_popupOpen1");
            }
            else
            {
                AudioPlayer.GetInstance().PlaySoundFile("Game_BuySeconds_popupOpen2");
            }
        }

        button1.buttonIndex = 1;
        button1.timeBuy = DiscoPandaGamePlatform.hiddenShopInfo.time1;
        // A value of -1 marks a missing price: the coin price wins, cash is used only when coin is
        // -1, and if both are -1 the button gets neither.
        if (DiscoPandaGamePlatform.hiddenShopInfo.coin1 != -1)
        {
            button1.SetCoin(DiscoPandaGamePlatform.hiddenShopInfo.coin1);
        }
        else if (DiscoPandaGamePlatform.hiddenShopInfo.cash1 != -1)
        {
            button1.SetCash(DiscoPandaGamePlatform.hiddenShopInfo.cash1);
        }

        button2.buttonIndex = 2;
        button2.timeBuy = DiscoPandaGamePlatform.hiddenShopInfo.time2;
        if (DiscoPandaGamePlatform.hiddenShopInfo.coin2 != -1)
        {
            button2.SetCoin(DiscoPandaGamePlatform.hiddenShopInfo.coin2);
        }
        else if (DiscoPandaGamePlatform.hiddenShopInfo.cash2 != -1)
        {
            button2.SetCash(DiscoPandaGamePlatform.hiddenShopInfo.cash2);
        }

        bool flag = false;
        // The loop walks from the last index toward 0, and flag turns true at the player's own
        // entry. Only entries at lower indices than the player can be picked. If none qualifies,
        // the panel keeps its prefab contents.
        for (int i = LCSocialPlatform.RankingList.Count - 1; i >= 0; i--)
        {
            if (LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
            {
                flag = true;
            }
            else
            {
                if (LCSocialPlatform.RankingList[i].score > ScoreBar.score)
                {
                    // Higher scores seen before the player's own entry are skipped; with the
                    // player at index 5, the search effectively starts at index 4.
                    if (!flag)
                    {
                        continue;
                    }
                    // The rank shown is one-based, and textBody shows the point gap; for example,
                    // 1500 against 1200 displays 300.
                    userInfo.SetRanking(i + 1);
                    userInfo.username.text = LCSocialPlatform.RankingList[i].userName;
                    textBody.text = string.Empty + (LCSocialPlatform.RankingList[i].score - ScoreBar.score);
                    // Two fixed user IDs get local materials instead of a downloaded profile
                    // image.
                    if (LCSocialPlatform.RankingList[i].userId == "10000000000000001")
                    {
                        userInfo.picture.renderer.material = mameMat;
                    }
                    else if (LCSocialPlatform.RankingList[i].userId == "10000000000000002")
                    {
                        userInfo.picture.renderer.material = pandaeriMat;
                    }
                    else
                    {
                        LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, userInfo.picture, LCSocialPlatform.RankingList[i].profileUrl, false);
                    }
                    break;
                }
            }
        }
    }

    private void Start()
    {
        ParticleManager[] objects = FindObjectsOfType<ParticleManager>();
        if (objects != null)
        {
            ParticleManager[] list = objects;
            for (int i = 0; i < list.Length; i++)
            {
                if ((list[i] != null))
                {
                    list[i].RemoveParticles();
                }
            }
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PandaUIButtonEnoughCash enoughCash = FindObjectOfType<PandaUIButtonEnoughCash>();
            GameObject cashBarModal = GameObject.Find("CashBarModal");

            // Only one layer closes per press: first a CashBarModal found by name, then the error
            // window above PandaUIButtonEnoughCash. Only when neither exists does the popup close
            // through its back button.
            if (cashBarModal != null)
            {
                Destroy(cashBarModal);
                cashBarModal = null;
            }
            else if (enoughCash != null)
            {
                GameManager.isLuckyChanceErrorWindow = false;
                // The error window is taken to be the button's grandparent; if that lookup throws,
                // the press is ignored.
                try
                {
                    Destroy(enoughCash.transform.parent.parent.gameObject);
                    enoughCash = null;
                    Debug.Log("Black Market Error window destroyed");
                }
                catch
                {
                    return;
                }
            }
            else if (enoughCash == null && cashBarModal == null)
            {
                backButton.GetComponent<PandaUIButtonDeleteModal>().DeleteModal();
            }
        }
    }

    /// <summary>
    /// Switches to the out-of-ranking layout by showing rankOverPanda, swapping the title and
    /// second body to localized texts, and destroying the rank display.
    /// </summary>
    public void ChangeForOutRanker()
    {
        rankOverPanda.renderer.enabled = true;
        textBody2.text = PandaUITextMesh.GetText(2290);
        textTitle.text = PandaUITextMesh.GetText(2289);
        Destroy(rankObject);
    }

    protected override void OnDestroy()
    {
        // The base cleanup of flags, callback and queue runs before the particles are reset.
        base.OnDestroy();

        ParticleManager[] objects = FindObjectsOfType<ParticleManager>();

        if (objects != null)
        {
            ParticleManager[] list = objects;
            for (int i = 0; i < list.Length; i++)
            {
                if ((list[i] != null))
                {
                    list[i].ResetParticles();
                }
            }
        }
    }
}
