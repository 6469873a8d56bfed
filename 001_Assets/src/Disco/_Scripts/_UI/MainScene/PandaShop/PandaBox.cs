/*
 * Fills one panda shop card from panda data and keeps its challenge countdown running.
 * SetCurrentPanda is the entry point: it sends the sentinel index -99 to SetFreePandaData and
 * every other index to SetPandaData, loads the model into the stage, and then picks the card
 * background from the base panda's ownership and mission state. Both Set...Data methods first
 * reset every button, sign and text to a hidden default and then enable only the widgets that
 * match the panda's state, so one card can be refilled for another panda without leftover widgets.
 * The private challenge flag they set, together with pandaNum, drives the timer in Update, and the
 * static openedID lets a refreshed card reopen its info window.
 */
using UnityEngine;

public class PandaBox : MonoBehaviour
{   
    public TextMesh textName;
    public TextMesh textDesc;
    public TextMesh textDescNext;
    public TextMesh textLevel;
    public tk2dTextMesh textMaxLevel;
    public GameObject levelGage;

    public GameObject buttonSelect;
    public GameObject buttonSelected;
    public GameObject buttonBuy;
    public GameObject buttonBuyMoney;
    public GameObject buttonTry;
    public GameObject buttonCantSelecte;
    public PandaUIButtonPandaNotSale buttonNotSale;
    

    public Material[] plusMats;
    public Material[] pandaBoxMats;
    public GameObject signClass;
    /// <summary>
    /// Indexed by quality: 0 for S, 1 for A, 2 for B and 3 for any other value, so it needs at
    /// least four entries.
    /// </summary>
    public Material[] classMats;
    public GameObject signFree;
    public GameObject signChallenge;
    public GameObject signChallengeComplete;

    public TextMesh textChallenge;
    public TextMesh textChallengeSub;
    public TextMesh textChallengeComplete;

    public GameObject signLock;
    public TextMesh textPrice;
    public GameObject signSale;
    public UINumberPrinter textSaleOriginalPrice;
    public GameObject signCash;
    public GameObject signCoin;
    public GameObject signEnergy;

    /// <summary>
    /// Index into DiscoPandaGamePlatform.PandaList for the panda on the card, or -99 when the card
    /// shows the free buff panda. Update reads it every frame while challenge is true.
    /// </summary>
    public int pandaNum;
    /// <summary>
    /// Skin shown on the card, or -1 when the base panda itself is shown. Only values above zero
    /// are treated as a skin.
    /// </summary>
    public int skinID;
    public PandaUIButtonShowInfo buttonPandaInfo;
    public PandaUIButtonBuyPanda buttonBuyPanda;
    public PandaUIButtonBuyPandaMoney buttonBuyPandaMoney;
    public PandaUIButtonSelectPanda buttonSelectPanda;
    public PandaUIButtonLevelUpPanda buttonLevelUpPanda;
    public PandaUIButtonBuyPandaChallenge buttonBuyPandaChallenge;

    [SerializeField]
    private PandaUIButtonCallback buttonSkinChange;
    [SerializeField]
    private GameObject signSkinOccupied;

    public TextMesh textPriceLevelup;
    public GameObject signCashLevelup;
    public GameObject signCoinLevelup;
    public GameObject signEnergyLevelup;
    public GameObject BGBoxButtons;
    public GameObject dancingPanda;
    public GameObject badgeLevelUp;

    public GameObject signSaleChallenge;
    public UINumberPrinter textSaleOriginalPriceChallenge;
    public TextMesh textPriceChallenge;

    public TextMesh challengeTimeText;
    public TextMesh challengeTimeDescText;
    public GameObject challengeTimerBG;
    public TextMesh challengeTimeLabel;

    public GameObject PandaBoxBG;
    /// <summary>
    /// Entry 0 is the normal card background. Entry 1 is used for pandas still behind an unlock
    /// condition and appears together with UnlockConditionTitle.
    /// </summary>
    public Material[] PandaBoxBGMats;
    public TextMesh UnlockConditionTitle;

    [SerializeField]
    private PVPAvilityViewer pvpAvilityViewer;
    [SerializeField]
    private PandaStage pandaStage;

    [SerializeField]
    private GameObject signSkinAbilityPlus;

    [SerializeField]
    private GameObject rightBG;
    [SerializeField]
    private GameObject rightBGComplete;
    [SerializeField]
    private SignPvPGrade signPvPGrade;
    [SerializeField]
    private TextMesh levelUpTicketText;
    [SerializeField]
    private GameObject levelUpTicketImage;

    /// <summary>
    /// Shared by every PandaBox. When it equals the id of the panda a card is filled with,
    /// SetPandaData reopens that card's info window, so the window stays open across a refresh of
    /// the card.
    /// </summary>
    public static string openedID = string.Empty;

    public GameObject pandaFirstInTutorialPrefab;

    /// <summary>
    /// Shows the level-up ticket count. The icon's tint alpha is 0.5 when there is at least one
    /// ticket and 0 (fully transparent) when there are none.
    /// </summary>
    private void Start()
    {
        levelUpTicketText.text = LCSocialPlatform.myUserInfo.levelUpTicket.ToString();
        if (LCSocialPlatform.myUserInfo.levelUpTicket > 0)
        {
            levelUpTicketImage.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        }
        else
        {
            levelUpTicketImage.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
        }

        // Spawns the first-visit tutorial for users at level 2 or below and queues the tutorial
        // status for sync. This method does not set the isPandaShopFirstInTutorialDone flag that
        // the guard reads.
        if (LCSocialPlatform.myUserInfo.level <= 2 && !LCSocialPlatform.myUserInfo.isPandaShopFirstInTutorialDone)
        {
            Instantiate(pandaFirstInTutorialPrefab);
            IXNEBEX.UserManager.AddNewTutorialStatusForSync(null, null, null, null, true);
        }
    }


    /// <summary>
    /// Reinitialised by calling its Awake directly at the end of SetCurrentPanda, after the card
    /// data has changed.
    /// </summary>
    public TVIconForPanda tv;

    private void Update()
    {
        // 챌린지 이벤트가 열려있을때만 타이머를 돌림
        if (challenge && DiscoPandaGamePlatform.PandaList[pandaNum].expireTime > 0)
        {
            // expireTime is treated as a duration: the seconds are added to DateTime's default
            // value (midnight, 1 January of year 1), so Day - 1 counts whole days. For 90061
            // seconds the result is 2 January 01:01:01, shown as (2 - 1) * 24 + 1 = 25 hours and 1
            // minute, i.e. "25:01".
            System.DateTime expireTime = new System.DateTime();
            expireTime = expireTime.AddSeconds(DiscoPandaGamePlatform.PandaList[pandaNum].expireTime);

            // Refreshes about once per second, because the rounded time changes when this frame
            // crosses a half-second boundary; for example, Time.time 3.45 with deltaTime 0.1
            // rounds to 3 and 4. It also refreshes at once while the timer background is hidden or
            // the description text is still showing, which is the state SetPandaData's challenge
            // branch leaves.
            if (Mathf.RoundToInt(Time.time) != Mathf.RoundToInt(Time.time + Time.deltaTime) || !challengeTimerBG.active || !challengeTimeDescText.renderer.enabled)
            {
                if (!challengeTimerBG.active)
                {
                    challengeTimerBG.SetActiveRecursively(true);
                }

                if (!challengeTimeLabel.renderer.enabled)
                {
                    challengeTimeLabel.renderer.enabled = true;
                }
                // The description text shown by SetPandaData's challenge branch is replaced by the
                // countdown label once the timer runs.
                if (challengeTimeDescText.renderer.enabled)
                {
                    challengeTimeDescText.renderer.enabled = false;
                }
                if (!rightBG.renderer.enabled)
                {
                    rightBG.renderer.enabled = true;
                    rightBGComplete.renderer.enabled = false;
                }

                challengeTimeText.text = string.Format("{0:#00}:{1:00}", (expireTime.Day - 1) * 24 + expireTime.Hour, expireTime.Minute);
                // The colour stays fixed and only the alpha alternates, 1 on even seconds and 0.8
                // on odd ones, which makes the countdown blink.
                challengeTimeText.renderer.material.SetColor("_Color", new Color(0.82421875f, 0.22265625f, 0.99609375f, expireTime.Second % 2 == 0 ? 1.0f : 0.8f));
                challengeTimeLabel.text = "깜빡이는중!!";
            }
        }
    }

    /// <summary>
    /// Overload without a skin. Passing -1 makes every skinID &gt; 0 check false.
    /// </summary>
    public void SetCurrentPanda(int num, bool challengePanda)
    {
        SetCurrentPanda(num, challengePanda, -1);
    }

    public void SetCurrentPanda(int num, bool challengePanda, int skinID)
    {
        // -99 is the sentinel for the free buff panda, which lives in BuffPanda rather than in
        // PandaList.
        if (num == -99)
        {
            SetFreePandaData(BuffPanda.freePanda);
            // The id strings are parsed as integers, so an id that is not numeric throws a
            // FormatException here.
            pandaStage.LoadPanda(int.Parse(BuffPanda.freePanda.id));
        }
        else
        {
            SetPandaData(num, challengePanda, skinID);
            pandaStage.LoadPanda(int.Parse(DiscoPandaGamePlatform.PandaList[num].id));
            // Only positive skin ids move the stage focus to the skin model.
            if (skinID > 0)
            {
                pandaStage.SetFocusPanda(skinID);
            }
        }

        int activePandaID = PandaChecker.GetActivePandaID(true);
        // The background check below uses the base panda from PandaList even when a skin is shown,
        // so a skin card follows its base panda's ownership.
        string pandaID = num == -99 ? BuffPanda.freePanda.id : DiscoPandaGamePlatform.PandaList[num].id;
        PANDAINFO info = PandaChecker.GetPandainfoFromID(int.Parse(pandaID));

        // Runs after SetPandaData and overrides the background it chose. Owned pandas and pandas
        // whose mission is met get material 0. All others get material 1, the unlock title, and a
        // level-up button that is fully transparent and cannot be clicked.
        if (info.level >= 1)
        {
            PandaBoxBG.renderer.material = PandaBoxBGMats[0];
            UnlockConditionTitle.renderer.enabled = false;
        }
        else
        {
            if (info.isMissionUnlocked())
            {
                PandaBoxBG.renderer.material = PandaBoxBGMats[0];
                UnlockConditionTitle.renderer.enabled = false;
            }
            else
            {
                PandaBoxBG.renderer.material = PandaBoxBGMats[1];
                UnlockConditionTitle.renderer.enabled = true;

                buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
                buttonLevelUpPanda.collider.enabled = false;
                levelUpTicketImage.renderer.enabled = false;
            }
        }

        tv.Awake();
    }

    /// <summary>
    /// Fills the card for the free buff panda. It clears the buy and challenge widgets and shows
    /// the free sign. It then shows either the selected state or a try button, depending on
    /// BuffPanda.usingFreePanda.
    /// </summary>
    public void SetFreePandaData(PANDAINFO pandaInfo)
    {
        // Clearing challenge keeps Update from indexing PandaList with the -99 sentinel, because
        // its condition stops at the false flag.
        challenge = false;
        buttonPandaInfo.pandaNum = -99;
        buttonBuy.SetActiveRecursively(false);
        buttonBuyMoney.SetActiveRecursively(false);
        buttonBuyPanda.pandaID = pandaInfo.id;
        buttonSelect.SetActiveRecursively(false);
        buttonSelectPanda.pandaID = pandaInfo.id;
        buttonSelected.SetActiveRecursively(false);
        buttonTry.SetActiveRecursively(false);

        this.pandaNum = -99;
        this.skinID = -1;


        textName.text = pandaInfo.name;
        textDesc.text = pandaInfo.skillDescription.Replace("\\n", "\n");
        textDescNext.text = pandaInfo.nextLevelDescription.Replace("\\n", "\n");
        textChallenge.text = pandaInfo.skillDescription.Replace("\\n", "\n");
        textChallengeSub.text = string.Empty;
        textChallengeComplete.text = pandaInfo.skillDescription.Replace("\\n", "\n");
        // These placeholder values are overwritten further down with the real level, max level and
        // description. The gauge is first set to 1/max_level and then to level/max_level; for
        // example, level 3 of 5 ends at 0.6.
        textLevel.gameObject.SetActiveRecursively(true);
        textLevel.text = "LEVEL  1";
        textMaxLevel.gameObject.SetActive(true);
        textMaxLevel.text = "/ " + "5";
        levelGage.transform.parent.gameObject.SetActiveRecursively(true);
        levelGage.renderer.material.SetFloat("_Energy", 1.0f / (float)pandaInfo.max_level);
        textPrice.text = string.Empty;
        signCash.renderer.enabled = false;
        signCoin.renderer.enabled = false;
        signEnergy.renderer.enabled = false;
        signFree.renderer.enabled = true;
        signLock.renderer.enabled = false;
        badgeLevelUp.renderer.enabled = false;

        signChallenge.SetActiveRecursively(false);
        signChallengeComplete.SetActiveRecursively(true);
        buttonNotSale.gameObject.SetActiveRecursively(false);
        buttonNotSale.pandaName = pandaInfo.name;

        // Alpha 0.1 leaves the level-up button faintly visible, but with its collider off it
        // cannot be pressed.
        buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.1f));
        buttonLevelUpPanda.collider.enabled = false;
        levelUpTicketImage.renderer.enabled = false;

        buttonBuyPandaChallenge.gameObject.SetActiveRecursively(false);
        buttonBuyPandaChallenge.pandaID = pandaInfo.id;
        BGBoxButtons.renderer.enabled = false;
        challengeTimeLabel.renderer.enabled = false;
        challengeTimerBG.SetActiveRecursively(false);
        challengeTimeDescText.renderer.enabled = false;

        // The callback is cleared so that a closure set for an earlier skin card cannot fire from
        // this card.
        buttonSkinChange.gameObject.SetActiveRecursively(false);
        buttonSkinChange.pandaUIButtonCallback = null;
        signSkinOccupied.renderer.enabled = false;
        signSkinAbilityPlus.renderer.enabled = false;
        buttonCantSelecte.SetActiveRecursively(true);

        rightBG.renderer.enabled = true;
        rightBGComplete.renderer.enabled = false;

        if (BuffPanda.usingFreePanda)
        {
            buttonSelected.SetActiveRecursively(true);
        }
        else
        {
            buttonTry.SetActiveRecursively(true);
        }

        textLevel.text = "LEVEL  " + pandaInfo.level;
        textMaxLevel.text = "/ " + pandaInfo.max_level;
        textDesc.text = pandaInfo.levelDescription.Replace("\\n", "\n");
        levelGage.renderer.material.SetFloat("_Energy", (float)pandaInfo.level / (float)pandaInfo.max_level);

        if (pandaInfo.quality == "S")
        {
            signClass.renderer.material = classMats[0];
        }
        else if (pandaInfo.quality == "A")
        {
            signClass.renderer.material = classMats[1];
        }
        else if (pandaInfo.quality == "B")
        {
            signClass.renderer.material = classMats[2];
        }
        else
        {
            signClass.renderer.material = classMats[3];
        }

        // A single space as add text and zero for every stat blank the PvP panel for the free
        // panda, and -1 is passed as its grade.
        pvpAvilityViewer.SetAttackAddText(" ");
        pvpAvilityViewer.SetDefenceAddText(" ");
        pvpAvilityViewer.SetFeverAddText(" ");
        pvpAvilityViewer.SetAbilityAttack(0, true, 0);
        pvpAvilityViewer.SetAbilityDefence(0, true, 0);
        pvpAvilityViewer.SetAbilityFever(0, true, 0);
        signPvPGrade.ChangeGrade(-1);
    }

    /// <summary>
    /// Overload without a skin; passes -1 as skinID.
    /// </summary>
    public void SetPandaData(int num, bool challengePanda)
    {
        SetPandaData(num, challengePanda, -1);
    }

    /// <summary>
    /// Fills the card for a PandaList entry or one of its skins. It first resets every widget, then
    /// enters exactly one state branch, checked in this order: active, owned (level 1 or more), not
    /// for sale, mission met, challenge event, and otherwise locked with a fast-unlock offer. Steps
    /// after the branches set the class sign, skin marker, PvP stats and grade, and may reopen the
    /// info window.
    /// </summary>
    public void SetPandaData(int num, bool challengePanda, int skinID)
    {

        challenge = challengePanda;

        buttonPandaInfo.pandaNum = num;
        buttonPandaInfo.pandaSkinID = skinID;

        PANDAINFO baseInfo;
        PANDAINFO info;

        // With a skin, info describes the skin and baseInfo the panda it belongs to. Without one,
        // both refer to the same PandaList entry. Name, texts, prices and state come from info,
        // while PvP base stats and grade come from baseInfo.
        if (skinID > 0)
        {
            buttonCantSelecte.SetActiveRecursively(false);

            info = PandaChecker.GetPandainfoFromID(skinID);
            baseInfo = PandaChecker.GetBasePandaInfoFromSkinID(skinID);
        }
        else
        {
            info = DiscoPandaGamePlatform.PandaList[num];
            baseInfo = DiscoPandaGamePlatform.PandaList[num];
        }

        buttonBuy.SetActiveRecursively(false);
        buttonBuyMoney.SetActiveRecursively(false);
        buttonBuyPanda.pandaID = info.id;
        buttonSelect.SetActiveRecursively(false);
        buttonSelectPanda.pandaID = info.id;
        buttonSelected.SetActiveRecursively(false);
        buttonTry.SetActiveRecursively(false);

        this.pandaNum = num;
        this.skinID = skinID;

        textName.text = info.name;
        textDesc.text = info.levelDescription.Replace("\\n", "\n");
        textDescNext.text = info.nextLevelDescription.Replace("\\n", "\n");
        textChallenge.text = info.skillDescription.Replace("\\n", "\n");
        textChallengeSub.text = string.Empty;
        textChallengeComplete.text = info.skillDescription.Replace("\\n", "\n");

        // The level display starts at the placeholder "LEVEL  1" with a 1/max_level gauge. Only
        // the active and owned branches replace these with real values, and the not-for-sale
        // branch hides them.
        textLevel.gameObject.SetActiveRecursively(true);
        textLevel.text = "LEVEL  1";
        textMaxLevel.gameObject.SetActive(true);
        levelGage.transform.parent.gameObject.SetActiveRecursively(true);
        levelGage.renderer.material.SetFloat("_Energy", 1.0f / (float)info.max_level);
        textPrice.text = string.Empty;
        signCash.renderer.enabled = false;
        signCoin.renderer.enabled = false;
        signEnergy.renderer.enabled = false;
        signFree.renderer.enabled = false;
        signLock.renderer.enabled = false;
        signChallenge.SetActiveRecursively(false);
        signChallengeComplete.SetActiveRecursively(false);
        signSale.renderer.enabled = false;
        badgeLevelUp.renderer.enabled = false;
        textSaleOriginalPrice.enabled = false;
        textSaleOriginalPrice.gameObject.SetActiveRecursively(false);
        buttonNotSale.gameObject.SetActiveRecursively(false);
        buttonNotSale.pandaName = info.name;

        // Default level-up state: faint (alpha 0.1) and not clickable, until an owned branch below
        // max level enables it.
        buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.1f));
        buttonLevelUpPanda.collider.enabled = false;
        levelUpTicketImage.renderer.enabled = false;

        signSaleChallenge.renderer.enabled = false;
        buttonBuyPandaChallenge.gameObject.SetActiveRecursively(false);
        buttonBuyPandaChallenge.pandaID = info.id;
        textSaleOriginalPriceChallenge.enabled = false;
        textSaleOriginalPriceChallenge.gameObject.SetActiveRecursively(false);
        // The button background starts visible; the max-level and challenge branches hide it
        // again.
        BGBoxButtons.renderer.enabled = true;
        challengeTimeLabel.renderer.enabled = false;
        challengeTimerBG.SetActiveRecursively(false);
        challengeTimeDescText.renderer.enabled = false;

        buttonSkinChange.gameObject.SetActiveRecursively(false);
        buttonSkinChange.pandaUIButtonCallback = null;
        signSkinOccupied.renderer.enabled = false;
        signSkinAbilityPlus.renderer.enabled = false;
        buttonCantSelecte.SetActiveRecursively(true);

        rightBG.renderer.enabled = true;
        rightBGComplete.renderer.enabled = false;

        // Checked first, so an active panda never reaches the purchase branches, whatever its
        // other fields hold.
        if (info.IsActivated())
        {
            buttonSelected.SetActiveRecursively(true);

            if (skinID > 0)
            {
                buttonCantSelecte.SetActiveRecursively(false);
                buttonSelected.SetActiveRecursively(false);
                signSkinOccupied.renderer.enabled = true;
            }

            signChallengeComplete.SetActiveRecursively(true);

            textLevel.text = "LEVEL  " + info.level;
            textMaxLevel.text = "/ " + info.max_level;

            levelGage.renderer.material.SetFloat("_Energy", (float)info.level / (float)info.max_level);
            // At max level the card switches to the completed right background, and the level-up
            // button becomes invisible and cannot be clicked. Below max level the button is
            // enabled with this panda's id and level-up cost.
            if (info.level == info.max_level)
            {
                BGBoxButtons.renderer.enabled = false;
                rightBG.renderer.enabled = false;
                rightBGComplete.renderer.enabled = true;
                
                buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
                buttonLevelUpPanda.collider.enabled = false;
                levelUpTicketImage.renderer.enabled = false;
            }
            else
            {
                buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
                buttonLevelUpPanda.collider.enabled = true;
                levelUpTicketImage.renderer.enabled = true;
                buttonLevelUpPanda.pandaID = info.id;
                textPriceLevelup.text = info.levelupCost.ToString();

                if (info.levelupCostType == COSTTYPE.CASH)
                {
                    signCashLevelup.renderer.enabled = false;
                    signCoinLevelup.renderer.enabled = false;
                    signEnergyLevelup.renderer.enabled = false;
                }
                else if (info.levelupCostType == COSTTYPE.COIN)
                {
                    signCashLevelup.renderer.enabled = false;
                    signCoinLevelup.renderer.enabled = false;
                    signEnergyLevelup.renderer.enabled = false;
                }
                else
                {
                    signCashLevelup.renderer.enabled = false;
                    signCoinLevelup.renderer.enabled = false;
                    signEnergyLevelup.renderer.enabled = false;
                }
            }
        }
        else if (info.level >= 1)
        {
            buttonSelect.SetActiveRecursively(true);
            // For an owned skin, the select button is swapped for the skin-change button. Its
            // callback runs ExecButtonClicked on the select object's PandaUIButtonSelectPanda, so
            // a skin change goes through the same selection path even though that object is
            // hidden.
            if (skinID > 0)
            {
                buttonCantSelecte.SetActiveRecursively(false);
                buttonSelect.SetActiveRecursively(false);

                buttonSkinChange.gameObject.SetActiveRecursively(true);
                buttonSkinChange.pandaUIButtonCallback = () =>
                {
                    PandaUIButtonSelectPanda temp = buttonSelect.GetComponent<PandaUIButtonSelectPanda>();
                    temp.ExecButtonClicked();
                };
            }
            signChallengeComplete.SetActiveRecursively(true);

            textLevel.text = "LEVEL  " + info.level;
            textMaxLevel.text = "/ " + info.max_level;
            textDesc.text = info.levelDescription.Replace("\\n", "\n");
            levelGage.renderer.material.SetFloat("_Energy", (float)info.level / (float)info.max_level);

            if (info.level == info.max_level)
            {
                BGBoxButtons.renderer.enabled = false;
                rightBG.renderer.enabled = false;
                rightBGComplete.renderer.enabled = true;
                
                buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
                buttonLevelUpPanda.collider.enabled = false;
                levelUpTicketImage.renderer.enabled = false;
            }
            else
            {
                buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
                buttonLevelUpPanda.collider.enabled = true;
                levelUpTicketImage.renderer.enabled = true;
                buttonLevelUpPanda.pandaID = info.id;
                textPriceLevelup.text = info.levelupCost.ToString();

                if (info.levelupCostType == COSTTYPE.CASH)
                {
                    signCashLevelup.renderer.enabled = false;
                    signCoinLevelup.renderer.enabled = false;
                    signEnergyLevelup.renderer.enabled = false;
                }
                else if (info.levelupCostType == COSTTYPE.COIN)
                {
                    signCashLevelup.renderer.enabled = false;
                    signCoinLevelup.renderer.enabled = false;
                    signEnergyLevelup.renderer.enabled = false;
                }
                else
                {
                    signCashLevelup.renderer.enabled = false;
                    signCoinLevelup.renderer.enabled = false;
                    signEnergyLevelup.renderer.enabled = false;
                }
            }
        }      
        else if (!info.buyable)
        {
            signLock.renderer.enabled = false;
            PandaBoxBG.renderer.material = PandaBoxBGMats[1];
            UnlockConditionTitle.renderer.enabled = true;

            buttonLevelUpPanda.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
            buttonLevelUpPanda.collider.enabled = false;
            levelUpTicketImage.renderer.enabled = false;

            buttonNotSale.gameObject.SetActiveRecursively(true);

            textDescNext.text = info.levelDescription.Replace("\\n", "\n");
            levelGage.transform.parent.gameObject.SetActiveRecursively(false);
            textLevel.gameObject.SetActiveRecursively(false);
            textMaxLevel.gameObject.SetActive(false);
            levelGage.transform.parent.gameObject.SetActiveRecursively(false);
            textLevel.gameObject.SetActiveRecursively(false);
            signChallenge.SetActiveRecursively(true);
        }
        else if (info.isMissionUnlocked())
        {
            // The MONEY branch leaves buttonBuyPanda unchanged and passes the cash item id to the
            // money button instead.
            if (info.fastUnlockCostType == COSTTYPE.MONEY)
            {
                buttonBuyMoney.SetActiveRecursively(true);
                buttonBuyPandaMoney.price.text = string.Format("\\ {0}", info.fastUnlockCost);
                buttonBuyPandaMoney.id = info.cashItemID;
                buttonBuyPandaMoney.pandaID = info.id;
                buttonBuyPandaMoney.pandaName = info.name;
            }
            else
            {
                buttonBuy.SetActiveRecursively(true);
                textSaleOriginalPrice.gameObject.SetActiveRecursively(false);
                textPrice.text = info.purchaseCost.ToString();
                if (info.purchaseCostType == COSTTYPE.CASH)
                {
                    signCash.renderer.enabled = true;
                }
                else if (info.purchaseCostType == COSTTYPE.COIN)
                {
                    signCoin.renderer.enabled = true;
                }
                else
                {
                    signEnergy.renderer.enabled = true;
                }
                // Here the regular purchase is set up: isFastUnlock is false and the price is
                // purchaseCost. The locked branch further down sets isFastUnlock true with the
                // fast-unlock cost.
                buttonBuyPanda.isFastUnlock = false;
                buttonBuyPanda.pandaName = info.name;
                buttonBuyPanda.pandaBuyType = info.purchaseCostType;
                buttonBuyPanda.pandaBuyPrice = info.purchaseCost;
            }
            signLock.renderer.enabled = false;


            textDescNext.text = info.levelDescription.Replace("\\n", "\n");
            signChallengeComplete.SetActiveRecursively(true);

            // A skin whose base panda is not owned (level below 1) cannot be bought. The buy
            // buttons are hidden, and text 2291 is shown in the challenge sign instead.
            if (skinID > 0 && baseInfo.level < 1)
            {
                buttonCantSelecte.SetActiveRecursively(false);
                buttonBuy.SetActiveRecursively(false);
                buttonBuyMoney.SetActiveRecursively(false);
                signChallengeComplete.SetActiveRecursively(false);
                signChallenge.SetActiveRecursively(true);
                textChallenge.text = PandaUITextMesh.GetText(2291);
                textChallengeSub.text = string.Empty;
            }
        }
        else if (challenge)
        {
            BGBoxButtons.renderer.enabled = false;
            buttonBuyPandaChallenge.gameObject.SetActiveRecursively(true);
            challengeTimerBG.SetActiveRecursively(true);
            challengeTimeDescText.renderer.enabled = true;

            textPriceChallenge.text = info.fastUnlockCost.ToString();
            textSaleOriginalPriceChallenge.enabled = false;
            textSaleOriginalPriceChallenge.gameObject.SetActiveRecursively(false);

            rightBG.renderer.enabled = true;
            signChallengeComplete.SetActiveRecursively(true);
            // If the server text lookup throws, a fixed fallback string is shown instead, so the
            // rest of the card still gets filled.
            try
            {
                challengeTimeDescText.text = PandaUITextMesh.GetServerText(4001);
            }
            catch
            {
                challengeTimeDescText.text = "TEXT 업데이트 실패!!!";
            }
            // A sale exists when fastUnlockSaleCost is not -1. Then fastUnlockCost is printed as
            // the original price and the sale cost replaces the shown price; for example, cost 300
            // with sale cost 200 shows 300 as the original and 200 as the price.
            if (info.buyable && info.fastUnlockSaleCost != -1)
            {

                signSaleChallenge.renderer.enabled = true;
                textSaleOriginalPriceChallenge.enabled = true;
                textSaleOriginalPriceChallenge.gameObject.SetActiveRecursively(true);
                textSaleOriginalPriceChallenge.PrintNumber(info.fastUnlockCost);

                textPriceChallenge.text = info.fastUnlockSaleCost.ToString();
            }
        }
        else
        {
            if (info.fastUnlockCostType == COSTTYPE.MONEY)
            {
                buttonBuyMoney.SetActiveRecursively(true);
                buttonBuyPandaMoney.price.text = string.Format("\\ {0}", info.fastUnlockCost);
                buttonBuyPandaMoney.id = info.cashItemID;
                buttonBuyPandaMoney.pandaID = info.id;
                buttonBuyPandaMoney.pandaName = info.name;
            }
            else
            {
                buttonBuy.SetActiveRecursively(true);
            }
            textSaleOriginalPrice.gameObject.SetActiveRecursively(false);

            // The currency sign here follows fastUnlockCostType, while the mission-met branch uses
            // purchaseCostType.
            if (info.fastUnlockCostType == COSTTYPE.CASH)
            {
                signCash.renderer.enabled = true;
            }
            else if (info.fastUnlockCostType == COSTTYPE.COIN)
            {
                signCoin.renderer.enabled = true;
            }
            else
            {
                signEnergy.renderer.enabled = true;
            }

            signLock.renderer.enabled = false;
            signChallenge.SetActiveRecursively(true);
            textChallenge.text = info.missionDescription;
            buttonBuyPanda.isFastUnlock = true;
            buttonBuyPanda.pandaName = info.name;
            buttonBuyPanda.pandaBuyType = info.fastUnlockCostType;

            // Same -1 sale rule as the challenge branch. Here the buy button also gets the price
            // actually charged and the isSale flag.
            if (info.fastUnlockSaleCost != -1)
            {
                signSale.renderer.enabled = true;
                textSaleOriginalPrice.enabled = true;
                textSaleOriginalPrice.gameObject.SetActiveRecursively(true);
                textSaleOriginalPrice.PrintNumber(info.fastUnlockCost);

                textPrice.text = info.fastUnlockSaleCost.ToString();
                buttonBuyPanda.pandaBuyPrice = info.fastUnlockSaleCost;
                buttonBuyPanda.isSale = true;
            }
            else
            {
                textPrice.text = info.fastUnlockCost.ToString();
                buttonBuyPanda.pandaBuyPrice = info.fastUnlockCost;
                buttonBuyPanda.isSale = false;
            }

            // Each mission type appends its own progress line. For example, a userlevel mission
            // with missionCount 10 and user level 7 appends "(7/10)". Types not listed here append
            // nothing.
            if (info.missionType == "userlevel")
            {
                textChallenge.text += "\n(" + LCSocialPlatform.myUserInfo.level + "/" + info.missionCount + ")";
            }
            if (info.missionType == "gamecount")
            {
                textChallenge.text += "\n(" + PandaUITextMesh.GetText(2297) + ": " + LCSocialPlatform.myUserInfo.EventCount_GamePlayCount + ")";
            }
            if (info.missionType == "score")
            {
                textChallenge.text += "\n(" + PandaUITextMesh.GetText(2296) + ": " + LCSocialPlatform.myUserInfo.allBestScore + ")";
            }
            if (info.missionType == "petcount")
            {
                textChallenge.text += "\n(" + GetMyPetCount() + "/" + info.missionCount + ")";
            }
            if (info.missionType == "pandacount")
            {
                textChallenge.text += "\n(" + GetMyPandaCount() + "/" + info.missionCount + ")";
            }
            if (info.missionType == "invite")
            {
                textChallenge.text += "\n(" + LCSocialPlatform.myUserInfo.EventCount_InviteCount + "/" + info.missionCount + ")";
            }
            if (info.missionType == "perfectcount")
            {
                textChallenge.text += "\n(" + PandaUITextMesh.GetText(2296) + ": " + LCSocialPlatform.myUserInfo.allBestPerfect + "/" + info.missionCount + ")";
            }
            // The sub text is empty for missions of type none. Otherwise it depends on the regular
            // purchase cost type, and for CASH the text is formatted with purchaseCost.
            if (info.missionType == "none")
            {
                textChallengeSub.text = string.Empty;
            }
            else if (info.purchaseCostType == COSTTYPE.ENERGY)
            {
                textChallengeSub.text = PandaUITextMesh.GetText(2255);
            }
            else if (info.purchaseCostType == COSTTYPE.COIN)
            {
                textChallengeSub.text = PandaUITextMesh.GetText(2171);
            }
            else if (info.purchaseCostType == COSTTYPE.CASH)
            {
                textChallengeSub.text = string.Format(PandaUITextMesh.GetText(2277), info.purchaseCost);
            }

            textDescNext.text = info.levelDescription.Replace("\\n", "\n");

            // Same rule for skins whose base panda is not owned as in the mission-met branch.
            if (skinID > 0 && baseInfo.level < 1)
            {
                buttonBuy.SetActiveRecursively(false);
                buttonBuyMoney.SetActiveRecursively(false);
                signChallengeComplete.SetActiveRecursively(false);
                signChallenge.SetActiveRecursively(true);
                textChallenge.text = PandaUITextMesh.GetText(2291);
                textChallengeSub.text = string.Empty;
            }
        }

        if (info.quality == "S")
        {
            signClass.renderer.material = classMats[0];
        }
        else if (info.quality == "A")
        {
            signClass.renderer.material = classMats[1];
        }
        else if (info.quality == "B")
        {
            signClass.renderer.material = classMats[2];
        }
        else
        {
            signClass.renderer.material = classMats[3];
        }


        // For minigame_perfect missions the completed right background is hidden, whichever branch
        // ran above.
        if (info.missionType == "minigame_perfect")
        {
            rightBGComplete.renderer.enabled = false;
        }

        if (skinID > 0)
        {
            signSkinAbilityPlus.renderer.enabled = true;
        }

        // PvP stats show the base panda's values. For a skin, the skin's own stats are passed as
        // the bonus and the add texts are cleared; for example, base attack 50 with skin attack 5
        // is passed as (50, true, 5). A base panda gets a single space as add text and a bonus of
        // zero.
        int skinPlusAttack = 0;
        int skinPlusStamina = 0;
        int skinPlusFever = 0;

        if (skinID > 0)
        {
            pvpAvilityViewer.SetAttackAddText(string.Empty);
            pvpAvilityViewer.SetDefenceAddText(string.Empty);
            pvpAvilityViewer.SetFeverAddText(string.Empty);

            skinPlusAttack = info.pvpAbilityAttack;
            skinPlusStamina = info.pvpAbilityStamina;
            skinPlusFever = info.pvpAbilityFever;
        }
        else
        {
            pvpAvilityViewer.SetAttackAddText(" ");
            pvpAvilityViewer.SetDefenceAddText(" ");
            pvpAvilityViewer.SetFeverAddText(" ");
        }

        pvpAvilityViewer.SetAbilityAttack(baseInfo.pvpAbilityAttack, true, skinPlusAttack);
        pvpAvilityViewer.SetAbilityDefence(baseInfo.pvpAbilityStamina, true, skinPlusStamina);
        pvpAvilityViewer.SetAbilityFever(baseInfo.pvpAbilityFever, true, skinPlusFever);

        // The grade always comes from the base panda, so a skin shows its base panda's grade.
        signPvPGrade.ChangeGrade(baseInfo.pvpGrade);

        // Reopens the info window when this panda is the one that was open, using the static
        // openedID shared by all cards.
        if (PandaBox.openedID == info.id) buttonPandaInfo.OpenWindow();
    }

    /// <summary>
    /// Counts pets whose isUnlocked is set; an empty list gives 0. Used for petcount mission
    /// progress and checks.
    /// </summary>
    private int GetMyPetCount()
    {
        int result = 0;

        foreach (PETINFO pet in DiscoPandaGamePlatform.petList)
        {
            if (pet.isUnlocked) result++;
        }

        return result;
    }

    /// <summary>
    /// Counts pandas at level 1 or above, i.e. owned ones; level-0 entries are skipped and an empty
    /// list gives 0.
    /// </summary>
    private int GetMyPandaCount()
    {
        int result = 0;

        foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList)
        {
            if (panda.level >= 1) result++;
        }

        return result;
    }

    /// <summary>
    /// Returns true when the mission type is one of the seven listed and the user's matching
    /// counter has reached missionCount. For example, a score mission with missionCount 5000 and
    /// allBestScore 5200 returns true. Any other type, such as none, returns false.
    /// </summary>
    public bool isPandaMissionUnlocked(PANDAINFO pandaInfo)
    {
        if ((pandaInfo.missionType == "userlevel" && pandaInfo.missionCount <= LCSocialPlatform.myUserInfo.level) ||
            (pandaInfo.missionType == "gamecount" && pandaInfo.missionCount <= LCSocialPlatform.myUserInfo.gameCompleteCount) ||
            (pandaInfo.missionType == "score" && pandaInfo.missionCount <= LCSocialPlatform.myUserInfo.allBestScore) ||
            (pandaInfo.missionType == "petcount" && pandaInfo.missionCount <= GetMyPetCount()) ||
            (pandaInfo.missionType == "pandacount" && pandaInfo.missionCount <= GetMyPandaCount()) ||
            (pandaInfo.missionType == "invite" && pandaInfo.missionCount <= LCSocialPlatform.myUserInfo.EventCount_InviteCount) ||
            (pandaInfo.missionType == "perfectcount" && pandaInfo.missionCount <= LCSocialPlatform.myUserInfo.allBestPerfect))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Holds the challengePanda argument of the last SetPandaData call and is false after
    /// SetFreePandaData. Update reads it to decide whether the countdown runs.
    /// </summary>
    private bool challenge;
}
