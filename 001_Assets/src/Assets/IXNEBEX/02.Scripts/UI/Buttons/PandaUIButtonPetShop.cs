/*
 * Scene-loading button that stays locked below level 4, runs a one-time unlock tutorial with a
 * lock animation, then on tap checks tutorials, energy and mode before loading. Awake sets the
 * static mode flags from server text, Start settles what is visible, and ButtonClicked either
 * shows a notice or loads through Co_EatWonton, RestAPICallback or the base class. The lock object
 * is moved, animated and finally destroyed across SetPetTutorial, UnlockPetShop and
 * DestoryPandaLockFBX.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
public class PandaUIButtonPetShop : PandaUIButtonLoadScene
{
    private bool isFreePvP;
    public static bool mulitModeSelectedByUser;
    /// <summary>
    /// Static, so it carries across instances and scene loads; it is separate from the same-named
    /// field in PandaUIButtonSkipShopStart, and this class only ever sets it to false.
    /// </summary>
    public static bool multiMode = false;
    public GameObject pandaUnlockModalPrefab1;
    public bool m_IsSkipShop;
    public GameObject petLockFBX;
    public GameObject discoPetSign;
    public ErrorNotice petShopNotUnlockModalPrefab;
    public Notice petTutorialPrefab;
    [SerializeField] private GameObject pvpTutorialPrefab;
    private bool failedAuthtryAgain;
    
    protected void Awake()
    {

        // Any exception here is swallowed, leaving isFreePvP false.
        try
        {
            if (PandaUITextMesh.GetServerText(55001).Contains("F"))
                isFreePvP = true;
        }
        catch
        {
        }

        // Forces multiMode off when the level is below the number in server text 90006, or when
        // text 90002 contains "P", the user has not chosen multi mode, and the platform's text
        // (90000, or 90004 on iPhone) lacks "T". If int.Parse or a lookup throws, multiMode keeps
        // its earlier value.
        try
        {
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

        // Enabled even for locked users, so taps below level 4 still reach ButtonClicked and show
        // the not-unlocked notice.
        collider.enabled = true; 
    }
    protected override void Start()
    {
        base.Start();
        if (petLockFBX)
            petLockFBX.animation.Stop();

        CheckPetTutorialDone();
    }

    void CheckPetTutorialDone()
    {
        if (LCSocialPlatform.myUserInfo.level >= 4)//레벨을 만족하면
        {
            if (LCSocialPlatform.myUserInfo.isPetTutorialDone == false)
            {
                DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
                gameObject.renderer.enabled = false;
                if (discoPetSign)
                    discoPetSign.renderer.enabled = false;
                
                IXNEBEX.UserManager.AddNewTutorialStatusForSync(null, true, null, null, null);
                SetPetTutorial();
            }
            else
            {
                gameObject.collider.enabled = true;
                gameObject.renderer.enabled = true;
                if (discoPetSign)
                    discoPetSign.renderer.enabled = true;

                if (petLockFBX)
                    petLockFBX.SetActive(false);
            }
        }
        else
        {
            gameObject.renderer.enabled = false;
            if (discoPetSign)
                discoPetSign.renderer.enabled = false;
            if (petLockFBX)
                petLockFBX.SetActive(true);
        }
    }

    void SetPetTutorial()
    {
        Notice petUnlockModal = Instantiate(petTutorialPrefab) as Notice;
        // Confirming the tutorial notice runs UnlockPetShop, which plays the lock animation.
        petUnlockModal.ConfirmButton.deleteCallback = this.UnlockPetShop;
        if (petLockFBX)
        {
            Vector3 pos = petLockFBX.transform.position;
            petLockFBX.transform.position = new Vector3(pos.x, pos.y, -13);
        }
        // Set at once rather than after the animation, so a later Start takes the done branch even
        // if the notice is never confirmed.
        LCSocialPlatform.myUserInfo.isPetTutorialDone = true;
    }

    void UnlockPetShop()
    {
        if (petLockFBX)
        {
            petLockFBX.SetActive(true);
            petLockFBX.animation.Play("play");
            StartCoroutine("DestoryPandaLockFBX");
            Debug.Log("Panda Unlock Animation!!!");
        }
    }


    IEnumerator DestoryPandaLockFBX()
    {
        // Polls each frame until the unlock animation ends, then destroys the lock and shows the
        // button.
        while (petLockFBX.animation.isPlaying)
            yield return null;

        Destroy(petLockFBX);
        LCSocialPlatform.myUserInfo.isPetTutorialDone = true; 
        gameObject.collider.enabled = true;
        gameObject.renderer.enabled = true;
        discoPetSign.renderer.enabled = true;
        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFile(Soundlist.Game_Unlock_PetShop);
        }

    }

    IEnumerator Co_EatWonton()
    {
        // With energy left, waits about 0.2 seconds (time grows by deltaTime * 5 until it reaches
        // 1) before loading; with no energy it loads immediately.
        if (LCSocialPlatform.myUserInfo.currentEnergy > 0)
        {
            Color start = new Color(1f, 1f, 1f, 0.5f);
            Color end = new Color(1f, 1f, 1f, 0f);;
            float time = 0f;
            while (true)
            {
                if (time >= 1f) break;
                time += Time.deltaTime * 5.0f;
                yield return null;
            }
        }

        base.ButtonClicked();
        yield return null;
    }

    protected override void ButtonClicked()
    {
        // Below level 4 the not-unlocked notice shows without the loading screen; at exactly level
        // 4 with the tutorial unfinished, the same notice appears with its back button hidden.
        if (LCSocialPlatform.myUserInfo.level < 4)
        {
            shotLoadingScreenOn = false;
            ErrorNotice petShopNoLevelModal = Instantiate(petShopNotUnlockModalPrefab) as ErrorNotice;
            petShopNoLevelModal.textTitle.text = PandaUITextMesh.GetText(10114);
            petShopNoLevelModal.textBody.text = PandaUITextMesh.GetText(10115);
            return; 
        }
        if (LCSocialPlatform.myUserInfo.level <= 4 && LCSocialPlatform.myUserInfo.isPetTutorialDone == false)
        {
            shotLoadingScreenOn = true;
             ErrorNotice petShopNoLevelModal = Instantiate(petShopNotUnlockModalPrefab) as ErrorNotice;
             petShopNoLevelModal.textTitle.text = PandaUITextMesh.GetText(10114);
             petShopNoLevelModal.textBody.text = PandaUITextMesh.GetText(10115);
             if (petShopNoLevelModal.backButton.gameObject != null)
             {
                 petShopNoLevelModal.backButton.gameObject.SetActive(false);
             }
            return; 
        }

        // The PvP tutorial replaces this tap's load and is not shown again while
        // PandaUIButtonTutorialPvP.isShowTutorial stays true.
        if (multiMode && !LCSocialPlatform.myUserInfo.hasSeenPvpTut && !PandaUIButtonTutorialPvP.isShowTutorial
            && pvpTutorialPrefab != null)
        {
            Instantiate(pvpTutorialPrefab);
            PandaUIButtonTutorialPvP.isShowTutorial = true;
            GameManager.LoadingScreenOff();
            return;
        }

        // A lack of energy blocks only paid multi mode; other modes go on to load.
        if (multiMode && !isFreePvP && LCSocialPlatform.myUserInfo.currentEnergy <= 0)
        {
            GameManager.loadingScreen.Error(STATUS.NotEnoughEnergy);
            return;
        }
        
        collider.enabled = false;

        ArrayList currentTipList = new ArrayList();

        // Set high ranking score
        GameManager.higherRankScore = 99999999;
        // Stores the score of the entry just above the user, starting at index 1 so i - 1 is
        // valid. If the user is first or absent, 99999999 stays, and a repeated user id keeps the
        // last match. Example: [A 500, user 300] gives 500.
        for (int i = 1, count = LCSocialPlatform.RankingList.Count; i < count; i++)
        {
            if ( LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId )
            {
                GameManager.higherRankScore = LCSocialPlatform.RankingList[i-1].score;
            }
        }
        // Skip-shop single mode goes through RestAPICallback, which sets "GameScene" before
        // Co_EatWonton; free multi mode loads "MultiItemStore" at once without the delay.
        if (RestAPI.singleton != null && this.m_IsSkipShop == true && !multiMode)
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
        if(AudioPlayer.GetInstance()) {
                       
            PANDAINFO pi= PandaChecker.GetActivePandainfo();
            // Plays the energy sound only when the active panda allows sound at GameReady, and the
            // pet-shop unlock sound otherwise.
            if(pi != null && PandaChecker.IsSoundAble(PandaAudioWhen.GameReady, pi)) {
                AudioPlayer.GetInstance().PlaySound(Soundlist.Menu_Effect_Energy_BJ);
            } else {
                AudioPlayer.GetInstance().PlaySoundFile(Soundlist.Game_Unlock_PetShop);
            }
			               
        }
    }

    /// <summary>
    /// A status other than Success shows an error tagged with the errorCode, if any, and stops
    /// there. A missing status is only logged, and it and a success both rerun the whole
    /// ButtonClicked flow.
    /// </summary>
    void RestAPICallbackServerTime(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != (int)STATUS.Success)
            {
                GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "SS049GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }


        ButtonClicked();
    }

    void RestAPICallback(Hashtable returnData)
    {
        sceneName = "GameScene";
        if (!multiMode || !isFreePvP)
            StartCoroutine("Co_EatWonton");

    }
}
