/*
 * Runs the PvP versus intro and the win/lose finish overlay on a tinted backdrop. Awake lays out
 * the signs and fills both sides' photo and name from PvPMgrOwner.User and PvPMgrProxy.User. A
 * caller polls UpdateStartScreen once per frame through a three-second countdown; at the
 * ready-to-go moment it shows the Go sign, starts Co_Disappear to slide the portraits and VS off
 * screen, and deactivates this object. ShowFinishScreen, HideFinishScreen and IsFinishScreenOn
 * share one convention: a result text at z -10 counts as shown, and at z -40 as parked.
 */
using UnityEngine;
using System.Collections;

public class PvPStartEndScreen : MonoBehaviour
{
    #region AnimationCurve
    public AnimationCurve finishScaleCurve;
    #endregion;

    #region SerializedProperties
    [SerializeField]
    private GameObject ReadySign;
    
    [SerializeField]
    private GameObject GoSign;
    
    [SerializeField]
    private GameObject WinText;
    
    [SerializeField]
    private GameObject LoseText;
    
    [SerializeField]
    private GameObject Alpha;
    
    [SerializeField]
    private GameObject VS;
    
    [SerializeField]
    private GameObject MyBj;
    
    [SerializeField]
    private GameObject EnemyBj;

    [SerializeField]     
    private zneGifAnimation MyBjPhoto;

    [SerializeField]     
    private zneGifAnimation EnemyBjPhoto;

    [SerializeField]     
    private TextMesh MyBjName;

    [SerializeField]     
    private TextMesh EnemyBjName;
    #endregion;

    #region PrivateFields
    /// <summary>
    /// Countdown in seconds for UpdateStartScreen. Above 1 means READY, between 0 and 1 means the
    /// Go phase, and 0 or below means END.
    /// </summary>
    private float readyTime = 3.0f;
    private float lastDanceSignTime = -1.0f;
    private Vector3 finishDefaultScale = new Vector3 (1,1,1);
    private Vector3 lastDanceDefaultScale = new Vector3 (1,1,1);
    #endregion;

    #region LifeCycle
    void Awake ()
    {
        Alpha.SetActive(false);
        
        gameObject.SetActive(true);
        gameObject.renderer.enabled = true;
        
        // The tint is set on sharedMaterial, so every renderer using this material gets the 0.4
        // black alpha.
        gameObject.renderer.sharedMaterial.SetColor("_TintColor",new Color(0,0,0,0.4f));

        if( this.ReadySign != null )
            this.ReadySign.transform.localPosition = new Vector3(0, -0.1F, -10);

        if( this.GoSign != null )
            this.GoSign.transform.localPosition = new Vector3(0, -0.1F, -10 * 4 );
        
        this.WinText.transform.localPosition = new Vector3(0, 0, -10 * 4 );
        this.LoseText.transform.localPosition = new Vector3(0, 0, -10 * 4 );
        this.VS.transform.localPosition = new Vector3(0,0.04F,-10);


        LCSocialPlatform.LoadUserProfileImage_URL(
            PLATFORM.AfreecaTV,
            this.MyBjPhoto,
            PvPMgrOwner.User.ClanImageUrl,
            false
        );
        this.MyBjName.text = PvPMgrOwner.User.ClanId;
        
        LCSocialPlatform.LoadUserProfileImage_URL(
            PLATFORM.AfreecaTV,
            this.EnemyBjPhoto,
            PvPMgrProxy.User.ClanImageUrl,
            false
        );
        this.EnemyBjName.text = PvPMgrProxy.User.ClanId;
    }
    
    void Start ()
    {
        // The ready sound plays only when a ReadySign is assigned.
        if( this.ReadySign != null && AudioPlayer.GetInstance() )
        {
            AudioPlayer.GetInstance().PlaySound(Soundlist.Ready);
        }
    }
    #endregion;

    /// <summary>
    /// Updates the start screen.
    /// </summary>
    /// <returns>The current state of the start screen.</returns>
    public SEScreenReturn UpdateStartScreen ()
    {
        if (this.readyTime > 0)
        {
            // readyTime stops decreasing once it reaches 0 or below, so later calls keep returning
            // END.
            this.readyTime -= Time.deltaTime;
        }

        if (this.readyTime > 1)
        {
            return SEScreenReturn.READY;
        }
        else if (this.readyTime > 0)
        {
            // Only the first frame under one second takes this branch, because it deactivates the
            // object. That frame returns GO, and later frames in the window return GOING.
            if (gameObject.activeSelf)
            {
                if (this.ReadySign)
                {
                    Object.Destroy(ReadySign);
                }

                if (this.GoSign)
                {
                    this.GoSign.transform.localPosition = new Vector3(0, 0, -10);
                    // The coroutine runs on PvPStageManager.Inst because Unity stops coroutines on
                    // a GameObject that becomes inactive, and this object is deactivated just
                    // below.
                    PvPStageManager.Inst.StartCoroutine(this.Co_Disappear());

                    if (AudioPlayer.GetInstance())
                    {
                        AudioPlayer.GetInstance().PlaySound(Soundlist.Start);
                    }
                }

                // 종료~
                gameObject.SetActive(false);
                gameObject.renderer.enabled = false;

                return SEScreenReturn.GO;
            }

            return SEScreenReturn.GOING;
        }

        // This is reached on every call once the countdown is at 0 or below, but GoSign is
        // destroyed only on the first such call.
        if (this.GoSign)
        {
            Object.Destroy(GoSign);
        }

        return SEScreenReturn.END;
    }

    
    private IEnumerator Co_Disappear()
    {
        float time = 0;
        float myX = this.MyBj.transform.localPosition.x;
        float enemyX = this.EnemyBj.transform.localPosition.x;
        float vsY = this.VS.transform.localPosition.y;

        // 화면 밖으로 나간다.
        while( time < 1 )
        {
            this.MyBj.transform.localPosition = new Vector3(
                Calculate.Inst.easeOutExpo( myX, -0.35f, time ),
                this.MyBj.transform.localPosition.y,
                this.MyBj.transform.localPosition.z
            );

            this.EnemyBj.transform.localPosition = new Vector3(
                Calculate.Inst.easeOutExpo( enemyX, 0.35f, time ),
                this.EnemyBj.transform.localPosition.y,
                this.EnemyBj.transform.localPosition.z
            );

            this.VS.transform.localPosition = new Vector3(
                this.VS.transform.localPosition.x,
                Calculate.Inst.easeOutExpo( vsY, 0.4f, time ),
                this.VS.transform.localPosition.z
            );

            time += Time.smoothDeltaTime * 2;

            yield return null;
        }

        // Once destroyed, these objects cannot be animated again by this instance.
        Destroy( this.VS ); // destroy after being used.
        Destroy( this.MyBj ); // destroy after being used.
        Destroy( this.EnemyBj ); // destroy after being used.
    }


    public void ShowFinishScreen( bool isWin )
    {
        this.Alpha.SetActive(true);
        // Moving the chosen text to z -10 is what IsFinishScreenOn detects. The scale is captured
        // here before Co_Finish multiplies it by the curve.
        GameObject obj = ( isWin == true ) ? this.WinText : this.LoseText;
        obj.renderer.enabled = true;

        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, -10);

        this.finishDefaultScale = obj.transform.localScale;

        this.StartCoroutine( this.Co_Finish( isWin ) );
    }

    private IEnumerator Co_Finish( bool isWin )
    {
        GameObject go = ( isWin == true ) ? this.WinText : this.LoseText;

        float time = 0;
        
        // time advances by smoothDeltaTime, so the curve plays over about one second.
        while (time < 1)
        {
            go.transform.localScale = (finishDefaultScale) * finishScaleCurve.Evaluate(time);
            time += Time.smoothDeltaTime;
            yield return null;
        }
        
        // The scale is set again from the curve at exactly 1, because the loop's last sample is
        // usually below 1.
        go.transform.localScale = (finishDefaultScale) * finishScaleCurve.Evaluate(1.0f);
    }

    public void HideFinishScreen()
    {
        this.Alpha.SetActive(false);
        this.WinText.transform.localPosition = new Vector3(this.WinText.transform.localPosition.x, this.WinText.transform.localPosition.y, -10 * 4);
        this.LoseText.transform.localPosition = new Vector3(this.LoseText.transform.localPosition.x, this.LoseText.transform.localPosition.y, -10 * 4);
    }

    /// <summary>
    /// 승리 또는 패배를 나타낸다.
    /// </summary>
    /// <returns><c>true</c>, if finish screen was ised, <c>false</c> otherwise.</returns>
    public bool IsFinishScreenOn()
    {
        // The exact float comparison holds because z is only ever assigned the literals -10 or
        // -40.
        if( this.WinText.transform.localPosition.z == -10f || this.LoseText.transform.localPosition.z == -10f )
            return true;

        return false;
    }

    public void FadeScreen(float alpha)
    {
        this.gameObject.SetActive(true);
        this.gameObject.renderer.enabled = true;

        // The alpha argument scales the 0.4 maximum tint. For example, an alpha of 0.5 gives a
        // tint alpha of 0.2.
        this.gameObject.renderer.sharedMaterial.SetColor("_TintColor",new Color(0, 0, 0, ( alpha * 0.4f ) ));
    }
}
