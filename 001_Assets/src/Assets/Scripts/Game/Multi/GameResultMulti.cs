/*
 * Runs the PvP result screen from static values set before the scene loads. Awake fills the player
 * panels, prints the balloon count, hides the signs and starts the coroutine named by WinLose.
 * That coroutine sets point texts, materials and colours, spawns two mirrored pandas, sends five
 * balloons from the losing side's BJBalloonAnimation to the winner's, then slides the two apart.
 * Start plays the result sound, removes the replay button when energy is empty and requests the
 * PvP pet list; the callback retries once through a server-time request on a LocalTime status and
 * otherwise reports errors.
 */
using UnityEngine;
using System.Collections;

public class GameResultMulti : MonoBehaviour
{
    /// <summary>
    /// Read in Awake to print the count and to shift both signs, so it must be set before this
    /// scene loads.
    /// </summary>
    public static int NumOfBallon = 0;
    /// <summary>
    /// Passed by name to StartCoroutine in Awake, so it must be "Win" or "Lose" to match a
    /// coroutine here.
    /// </summary>
    public static string WinLose;

    /// <summary>
    /// Written to the clan point texts at the start of whichever coroutine runs.
    /// </summary>
    public static int myClanPoint = 0;
    public static int enemyClanPoint = 0;

    [SerializeField] GameObject buttonReplay;

    public UINumberPrinter number;

    [SerializeField] GameObject SignPointPlus;
    [SerializeField] GameObject SignPointMinus;

    [SerializeField] TextMesh myClanPointText;
    [SerializeField] TextMesh enemyClanPointText;

    [SerializeField]
    ResultStoplightMulti spotlight;
    [SerializeField]
    FireworkParticle sqiubParticle;

    public static float trackMatchRate = 0f;

    public MultiUserInfo myInfo;
    public MultiUserInfo myBJInfo;
    public MultiUserInfo enemyInfo;
    public MultiUserInfo enemyBJInfo;

    public BJBalloonAnimation myBJBalloon;
    public BJBalloonAnimation enemyBJBalloon;

    public BalloonAnimation balloonPrefab;

    public Material balloonWinMat;
    public Material balloonLoseMat;

    public GameObject textWinMine;
    public GameObject textWinEnemy;

    public Material textWinMat;
    public Material textLoseMat;

    public GameObject arrowWin;

    public GameObject textIWin;
    public GameObject textILose;

    public GameObject misterSmith;

    public GameObject textWinSerial;
    public UINumberPrinter textWinSerialNumber;



    void Awake()
    {
        PandaUIButtonToggleRank.SortBySingle = false;
        GameManager.LoadingScreenOff();

        // Both verdict texts start hidden; SetImagesWin or SetImagesLose enables exactly one of
        // them.
        textIWin.renderer.enabled = false;
        textILose.renderer.enabled = false;

        textWinSerial.SetActiveRecursively(false);

        SetPlayerInfo();

        number.PrintNumber(NumOfBallon);
        
        SignPointPlus.renderer.enabled = false;
        SignPointMinus.renderer.enabled = false;
        // Each extra digit moves the sign 1.345926 units left so it stays beside the number; e.g.
        // NumOfBallon 120 has three digits and shifts the sign by 2.691852.
        SignPointPlus.transform.position = new Vector3(SignPointPlus.transform.position.x + (-1.345926f) * (NumOfBallon.ToString().Length - 1), 
            SignPointPlus.transform.position.y , SignPointPlus.transform.position.z);
        SignPointMinus.transform.position = new Vector3(SignPointMinus.transform.position.x + (-1.345926f) * (NumOfBallon.ToString().Length - 1),
            SignPointMinus.transform.position.y, SignPointMinus.transform.position.z);

        // Fireworks stay off until Win starts them; Lose destroys them instead.
        sqiubParticle.m_Start = false;
        // Started from Awake, so the coroutine's code up to its first yield, including the panda
        // setup, runs before Start.
        StartCoroutine(WinLose);

        if (LoadFrescaCam.GetInstance())
        {
            LoadFrescaCam.GetInstance().StartFresca("PvPResult");
        }
    }

    void Start()
    {
        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFile("Game_Result_ResultWindow");
        }

        // The replay button is removed once energy is zero or below.
        if (LCSocialPlatform.myUserInfo.currentEnergy <= 0 && buttonReplay != null)
        {
            Destroy(buttonReplay);
        }

        RestAPI.singleton.GetPvPPetList(new RestAPIReturnCallback(RestAPICallbackGetPet));
    }

    /// <summary>
    /// Own panels use the local profile and enemy panels the PvP proxy user; clan panels pass -1 as
    /// level and the enemy panel a fixed 1.
    /// </summary>
    void SetPlayerInfo()
    {
        myInfo.SetUserInfo(LCSocialPlatform.myUserInfo.level, LCSocialPlatform.myUserInfo.userName, LCSocialPlatform.myUserInfo.profileUrl);
        myBJInfo.SetUserInfo(-1, LCSocialPlatform.myUserInfo.clanName, LCSocialPlatform.myUserInfo.clanProfileUrl);
        enemyInfo.SetUserInfo(1, PvPMgrProxy.User.NickName, PvPMgrProxy.User.ImageUrl);
        enemyBJInfo.SetUserInfo(-1, PvPMgrProxy.User.ClanId, PvPMgrProxy.User.ClanImageUrl);
    }

    /// <summary>
    /// Each stage waits on the one before; destroying either BJ balloon ends the balloon stages
    /// early at the next null check.
    /// </summary>
    IEnumerator Win()
    {
        myClanPointText.text = myClanPoint.ToString();
        enemyClanPointText.text = enemyClanPoint.ToString();

        spotlight.StartSpotlight(false);

        sqiubParticle.m_Start = true;

        SetImagesWin();

        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFile("Game_Result_RankingChange");
            AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Result_Boast");
        }

        PvPPanda myPanda = null;
        PvPPanda enemyPanda = null;

        // The owner's active panda id is parsed when set; if it is absent or instantiation returns
        // null, panda 1000 is used.
        if (!string.IsNullOrEmpty(PvPMgrOwner.User.ActivatedPandaId))
        {
            myPanda = PandaChecker.InstantiatePvPPanda(int.Parse(PvPMgrOwner.User.ActivatedPandaId));
        }

        if (myPanda == null)
        {
            myPanda = PandaChecker.InstantiatePvPPanda(1000);
        }

        // Both pandas share one rotation; own stands at x -4, the enemy at x 4 with x scale -1 so
        // it is mirrored.
        myPanda.Rotation = new Vector3(0f, 180f, 0f);
        myPanda.Position = new Vector3(-4f, -7f, 0f);
        myPanda.Scale = new Vector3(1f, 1f, 1f);
        myPanda.Play("Win1", WrapMode.Loop);

        if (!string.IsNullOrEmpty(PvPMgrProxy.User.ActivatedPandaId))
        {
            enemyPanda = PandaChecker.InstantiatePvPPanda(int.Parse(PvPMgrProxy.User.ActivatedPandaId));
        }

        if (enemyPanda == null)
        {
            enemyPanda = PandaChecker.InstantiatePvPPanda(1000);
        }

        enemyPanda.Rotation = new Vector3(0f, 180f, 0f);
        enemyPanda.Position = new Vector3(4f, -7f, 0f);
        enemyPanda.Scale = new Vector3(-1f, 1f, 1f);
        enemyPanda.Play("Lose2", WrapMode.Loop);


        // Five balloons fly from the enemy balloon to own; each is spawned, then after 0.5 s the
        // enemy balloon plays its lose shrink. The checks before and after the wait stop the loop
        // if either balloon was destroyed meanwhile.
        for (int i = 0; i < 5; i++)
        {
            if (myBJBalloon == null || enemyBJBalloon == null) break;

            BalloonAnimation balloon = Instantiate(balloonPrefab) as BalloonAnimation;
            balloon.SetStartEnd(enemyBJBalloon, myBJBalloon);

            yield return new WaitForSeconds(0.5f);

            if (myBJBalloon == null || enemyBJBalloon == null) break;
            enemyBJBalloon.LoseBalloon();
        }

        float defaultPosY = 0f;

        // If myBJBalloon is gone the exception is ignored and 0 remains; the loop below then does
        // not run because it tests for null first.
        try
        {
            defaultPosY = myBJBalloon.transform.position.y;
        }
        catch
        {
        }

        // Moves own balloon up and the enemy's down by 0.03 every 0.03 s until own has risen 2
        // units, which takes 67 steps.
        while (myBJBalloon != null && enemyBJBalloon != null && myBJBalloon.transform.position.y - defaultPosY < 2f)
        {
            myBJBalloon.transform.position += new Vector3(0f, 0.03f, 0f);
            enemyBJBalloon.transform.position -= new Vector3(0f, 0.03f, 0f);

            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Mirror of Win: the spotlight gets true, the fireworks are destroyed and balloons fly the
    /// other way.
    /// </summary>
    IEnumerator Lose()
    {
        myClanPointText.text = myClanPoint.ToString();
        enemyClanPointText.text = enemyClanPoint.ToString();

        spotlight.StartSpotlight(true);

        sqiubParticle.m_Start = false;
        Destroy(sqiubParticle.gameObject);

        SetImagesLose();

        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFile("Game_Result_HiscoreBadge");
            AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_StartEnd_Timeover3");
        }

        PvPPanda myPanda = null;
        PvPPanda enemyPanda = null;

        if (!string.IsNullOrEmpty(PvPMgrOwner.User.ActivatedPandaId))
        {
            myPanda = PandaChecker.InstantiatePvPPanda(int.Parse(PvPMgrOwner.User.ActivatedPandaId));
        }

        if (myPanda == null)
        {
            myPanda = PandaChecker.InstantiatePvPPanda(1000);
        }

        myPanda.Rotation = new Vector3(0f, 180f, 0f);
        myPanda.Position = new Vector3(-4f, -7f, 0f);
        myPanda.Scale = new Vector3(1f, 1f, 1f);
        myPanda.Play("Lose2", WrapMode.Loop);

        if (!string.IsNullOrEmpty(PvPMgrProxy.User.ActivatedPandaId))
        {
            enemyPanda = PandaChecker.InstantiatePvPPanda(int.Parse(PvPMgrProxy.User.ActivatedPandaId));
        }

        if (enemyPanda == null)
        {
            enemyPanda = PandaChecker.InstantiatePvPPanda(1000);
        }

        enemyPanda.Rotation = new Vector3(0f, 180f, 0f);
        enemyPanda.Position = new Vector3(4f, -7f, 0f);
        enemyPanda.Scale = new Vector3(-1f, 1f, 1f);
        enemyPanda.Play("Win1", WrapMode.Loop);

        // Balloons fly from own balloon to the enemy's, and own balloon shrinks after each wait.
        for (int i = 0; i < 5; i++)
        {
            if (myBJBalloon == null || enemyBJBalloon == null) break;

            BalloonAnimation balloon = Instantiate(balloonPrefab) as BalloonAnimation;
            balloon.SetStartEnd(myBJBalloon, enemyBJBalloon);

            yield return new WaitForSeconds(0.5f);

            if (myBJBalloon == null || enemyBJBalloon == null) break;
            myBJBalloon.LoseBalloon();
        }

        float defaultPosY = 0f;

        try
        {
            defaultPosY = myBJBalloon.transform.position.y;
        }
        catch
        {
        }

        // Slides own balloon down and the enemy's up until own has dropped 2 units.
        while (myBJBalloon != null && enemyBJBalloon != null && myBJBalloon.transform.position.y - defaultPosY > -2f)
        {
            myBJBalloon.transform.position -= new Vector3(0f, 0.03f, 0f);
            enemyBJBalloon.transform.position += new Vector3(0f, 0.03f, 0f);

            yield return new WaitForSeconds(0.03f);
        }
    }

    void SetImagesWin()
    {
        textWinMine.renderer.material = textWinMat;
        textWinEnemy.renderer.material = textLoseMat;
        textIWin.renderer.enabled = true;
        myBJBalloon.renderer.material = balloonWinMat;
        enemyBJBalloon.renderer.material = balloonLoseMat;

        SignPointPlus.renderer.enabled = true;
        // The sign and both number colours share one tint so they match.
        SignPointPlus.renderer.material.SetColor("_TintColor", new Color(100f / 255f, 0.5f, 26f / 255f, 0.5f));

        number.normalColor = new Color(100f / 255f, 0.5f, 26f / 255f, 0.5f);
        number.uppingColor = new Color(100f / 255f, 0.5f, 26f / 255f, 0.5f);
        number.SetColorAndScale();

        // WiningStreak + 1 counts this win; whenever the stored streak is 0 or more, the win text
        // is hidden and the streak count is shown instead.
        if (PvPMgrOwner.User.WiningStreak + 1 > 0)
        {
            textWinMine.renderer.enabled = false;

            textWinSerial.SetActiveRecursively(true);
            textWinSerialNumber.PrintNumber(PvPMgrOwner.User.WiningStreak + 1);
        }
    }

    void SetImagesLose()
    {
        myBJBalloon.renderer.material = balloonLoseMat;
        enemyBJBalloon.renderer.material = balloonWinMat;

        textWinMine.renderer.material = textLoseMat;
        textWinEnemy.renderer.material = textWinMat;
        textILose.renderer.enabled = true;

        SignPointMinus.renderer.enabled = true;
        SignPointMinus.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 19f / 255f, 0.5f));

        number.normalColor = new Color(0.5f, 0.5f, 19f / 255f, 0.5f);
        number.uppingColor = new Color(0.5f, 0.5f, 19f / 255f, 0.5f);
        number.SetColorAndScale();

        // Negating x scale flips the arrow and the character horizontally; this relies on running
        // once per scene, since a second call would flip them back.
        arrowWin.transform.localScale = new Vector3(-arrowWin.transform.localScale.x,
            arrowWin.transform.localScale.y, arrowWin.transform.localScale.z);

        misterSmith.transform.localScale = new Vector3(-misterSmith.transform.localScale.x,
            misterSmith.transform.localScale.y, misterSmith.transform.localScale.z);
    }

    /// <summary>
    /// Set after the first LocalTime reply so that the server-time request is sent only once.
    /// </summary>
    bool failedPetAuthtryAgain = false;

    /// <summary>
    /// Reports an error for any nonzero status; status 0 leaves the screen as it is.
    /// </summary>
    void RestAPICallbackPetServerTime(System.Collections.Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != 0)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "GRM121GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
            GameManager.loadingScreen.Error((STATUS)returnData["status"], "GRM121GF2");
        }
    }

    void RestAPICallbackGetPet(System.Collections.Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            // The first LocalTime status triggers a server-time request instead of an error; a
            // second one falls through to the nonzero branch.
            if (((int)returnData["status"] == (int)RestAPIStatusCode.LocalTime) && failedPetAuthtryAgain == false)
            {
                RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackPetServerTime));
                failedPetAuthtryAgain = true;
                return;        // return에 속하기 때문에 초기화하지 않음
            }
            else if ((int)returnData["status"] != 0)
            {
                // The tag GRM121GF3 plus the server's errorCode, or nothing when that is null,
                // identifies this call site in the error.
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "GRM121GF3:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
            GameManager.loadingScreen.Error((STATUS)returnData["status"], "GRM121GF4");
        }
    }
}
