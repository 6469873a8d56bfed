/*
 * Start button that sets the static mode flags from server text in Awake. On tap it shows the PvP
 * tutorial once, blocks empty energy, records the score above the user in the ranking, and loads
 * the item store or the multi-mode store. Co_EatWonton picks the scene name from multiMode just
 * before handing off to the base loader.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class PandaUIButtonSkipShopStart : PandaUIButtonLoadScene
{
    private bool isFreePvP;
    public static bool mulitModeSelectedByUser;
    /// <summary>
    /// Static and separate from PandaUIButtonPetShop.multiMode; Awake here only ever sets it to
    /// false.
    /// </summary>
    public static bool multiMode = false;
    public bool m_IsSkipShop;
    public GameObject[] m_WontonList = new GameObject[5];
    public GameObject enoughEnergy;
    [SerializeField] private GameObject pvpTutorialPrefab;

    protected void Awake()
    {

        try
        {
            if (PandaUITextMesh.GetServerText(55001).Contains("F"))
                isFreePvP = true;
        }
        catch
        {
        }

        try
        {
            // A throw from int.Parse or a text lookup is swallowed, leaving multiMode at its
            // earlier value.
            if (LCSocialPlatform.myUserInfo.level < int.Parse(PandaUITextMesh.GetServerText(90006)))
            {
                multiMode = false;
            }
            else if (Application.platform != RuntimePlatform.IPhonePlayer && PandaUITextMesh.GetServerText(90002).Contains("P") && mulitModeSelectedByUser == false && !PandaUITextMesh.GetServerText(90000).Contains("T"))
            {
                multiMode = false;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer && PandaUITextMesh.GetServerText(90002).Contains("P") && mulitModeSelectedByUser == false && !PandaUITextMesh.GetServerText(90004).Contains("T"))
            {
                multiMode = false;
            }
        }
        catch
        {

        }
    }

    IEnumerator Co_EatWonton()
    {
        // Overwrites any sceneName set earlier, including "GameScene" from RestAPICallback, so
        // single mode loads "ItemStore" here.
        if (!multiMode)
        {
            sceneName = "ItemStore";

            ZalreLia.RGA.RGAnalyticsManager.SendEvent("StartScreen", "Ready");
            base.ButtonClicked();
        }
        else
        {
            sceneName = "MultiItemStore";
            base.ButtonClicked();
        }


        yield return null;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void ButtonClicked()
    {

        ZalreLia.RGA.RGAnalyticsManager.SendEvent("Main_Menu", "Start");

        if (multiMode && !LCSocialPlatform.myUserInfo.hasSeenPvpTut && !PandaUIButtonTutorialPvP.isShowTutorial
            && pvpTutorialPrefab != null)
        {
            Instantiate(pvpTutorialPrefab);
            PandaUIButtonTutorialPvP.isShowTutorial = true;
            GameManager.LoadingScreenOff();
            return;
        }

        // Unlike the pet-shop button, energy is checked in every mode, free multi mode included.
        if (LCSocialPlatform.myUserInfo.currentEnergy <= 0)
        {
            Instantiate(enoughEnergy);
            return;
        }
        collider.enabled = false;
        ArrayList currentTipList = new ArrayList();

        // Set high ranking score
        GameManager.higherRankScore = 99999999;
        // Leaves 99999999 if the user is first or not listed; otherwise takes the score of the
        // entry right above, with the last match winning for a repeated id.
        for (int i = 1, count = LCSocialPlatform.RankingList.Count; i < count; i++)
        {
            if (LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
            {
                GameManager.higherRankScore = LCSocialPlatform.RankingList[i - 1].score;
            }
        }
        // Free multi mode skips Co_EatWonton and loads "MultiItemStore" at once; every other path
        // ends in Co_EatWonton.
        if (RestAPI.singleton != null && this.m_IsSkipShop == true&&!multiMode)
        {
            GameManager.LoadingScreenOn();
            RestAPICallback(null);
        }
        else if (!multiMode || !isFreePvP)
        {
            StartCoroutine("Co_EatWonton");
        }
        else
        {
            sceneName = "MultiItemStore";
            base.ButtonClicked();
        }

        if (AudioPlayer.GetInstance())
        {
            PANDAINFO pi = PandaChecker.GetActivePandainfo();
            if (pi != null && PandaChecker.IsSoundAble(PandaAudioWhen.GameReady, pi))
            {
                AudioPlayer.GetInstance().PlaySound(Soundlist.Menu_Effect_Energy_BJ);
            }
            else
            {
                AudioPlayer.GetInstance().PlaySoundFile(Soundlist.Menu_Effect_energy);
            }
        }
    }

    void RestAPICallback(Hashtable returnData)
    {
        sceneName = "GameScene";
        StartCoroutine("Co_EatWonton");
    }
}
