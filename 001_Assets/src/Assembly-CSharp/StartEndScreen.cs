/*
 * Shows the signs at the start and end of a round. A caller polls UpdateStartScreen each frame for
 * a Ready-then-Go countdown, and Update animates the game-over, last-dance and extra-seconds
 * signs. Each of those signs runs on a float timer field that a Show method sets and Update then
 * advances; -1 means idle. Signs are shown or set back by moving them between z depths and
 * toggling their renderers. The Ready, Disco and LastDance effect fields are overwritten by their
 * clones, so later Destroy calls remove only the spawned instance.
 */
using UnityEngine;
using System.Collections;
using System;

public class StartEndScreen : MonoBehaviour {
    [SerializeField]
    private GameObject ReadySign = null;	//GameReady用スプライト
	
	[SerializeField]
	private GameObject GoSign = null;	//Go用スプライト
	
	[SerializeField]
	private GameObject GameoverSign = null;	//Gameover用スプライト
	
	[SerializeField]
	private GameObject LastDanceSign = null;	//ラストダンス演出用スプライト
	
	[SerializeField]
	private GameObject LastDanceNumber10Sign = null;	//ラストダンス用スプライト
	
	[SerializeField]
	private GameObject LastDanceNumber1Sign = null;	//ラストダンス用スプライト
	
	[SerializeField]
	private Material[] LastDanceNumberMats = null;	//ラストダンス用スプライト
	
	[SerializeField]
	private GameObject SecMoreSign = null;
	
	[SerializeField]
	private GameObject SecMoreSecSign = null;
	
	[SerializeField]
	private GameObject SecMoreSec10Sign = null;
	
	[SerializeField]
	private Material[] SecMats = null;
	
	[SerializeField]
	private GameObject FeverTargetComboNumber10Sign = null;
	
	[SerializeField]
	private GameObject FeverTargetComboNumber1Sign = null;
	
	[SerializeField]
	private GameObject FeverNowComboNumber10Sign = null;
	
	[SerializeField]
	private GameObject FeverNowComboNumber1Sign = null;
	
	[SerializeField]
	private GameObject FeverModeSlash = null;
	
	[SerializeField]
	GameObject ReadyFBX = null;
	
	[SerializeField]
	GameObject DiscoFBX = null;
	
	[SerializeField]
	GameObject GameOverFBX = null;
	
	[SerializeField]
	GameObject LastDanceFBX = null;
	
	[SerializeField]
	TextMesh secMoreText = null;
	
	[SerializeField]
	TextMesh originalTimeText = null;

    /// <summary>
    /// Counts down from 3 seconds: above 1 means Ready, between 1 and 0 means Go, and at or below 0
    /// the start is over.
    /// </summary>
    private float readyTime = 3.0f;
    /// <summary>
    /// Seconds since ShowFinishScreen, fed into finishScaleCurve; a negative value means the
    /// game-over sign isn't animating.
    /// </summary>
    private float finishSignTime = -1.0f;
    private Vector3 finishDefaultScale = new Vector3();
    public AnimationCurve finishScaleCurve = null;

    private float lastDanceSignTime = -1.0f;
    private Vector3 lastDanceDefaultScale = new Vector3();

	/// <summary>
	/// Remaining extra seconds shown by the SecMore sign; exactly -1 means off, and once started it
	/// keeps counting below zero.
	/// </summary>
	private float moresecSign = -1.0f;

    // Use this for initialization
    void Awake () {
        // Starts active with its own renderer off; FadeScreen turns that renderer on later.
        gameObject.active = true;
        renderer.enabled = false;
		
		SecMoreSign.SetActiveRecursively(false);
		SecMoreSign.transform.localPosition = new Vector3(0.2f, SecMoreSign.transform.localPosition.y, -10.0f);
		

        if (ReadySign != null)
        {
            ReadySign.transform.localPosition = new Vector3(0.0f,0.0f,-10.0f);
			// Replaces the prefab reference with its clone, so the Destroy in UpdateStartScreen
			// removes the spawned instance rather than the asset.
			ReadyFBX = Instantiate(ReadyFBX) as GameObject;
			ReadyFBX.transform.position = new Vector3(0.0f, 0.0f, -30.0f);
			ReadyFBX.transform.localEulerAngles = new Vector3(0,180,0);
			ReadyFBX.layer = 31;
        }

		if (GoSign != null)
		{
			GoSign.transform.localPosition = new Vector3(0.0f, 0.0f, -40.0f);
		}

        GameoverSign.transform.localPosition = new Vector3(0.0f, 0.0f, -40.0f);
        LastDanceSign.transform.localPosition = new Vector3(LastDanceSign.transform.localPosition.x, LastDanceSign.transform.localPosition.y, -10.0f);
        LastDanceNumber10Sign.transform.localPosition = new Vector3(LastDanceNumber10Sign.transform.localPosition.x, LastDanceNumber10Sign.transform.localPosition.y, -40.0f);
	}

    void Start()
    {
        // The ready sound plays only when a Ready sign is assigned and an AudioPlayer instance
        // exists.
        if (ReadySign != null)
        {
            if(AudioPlayer.GetInstance()){
                AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Ready");
            }
        }
    }

    
    // Game開始時の表示(GameReady->Go->EnableGame)
    public SEScreenReturn UpdateStartScreen()
    {
        // Counts down only while positive, so after the last step the value stays where it landed.
        if (readyTime > 0)
        {
            readyTime -= Time.deltaTime;
        }

        //Readyの表示
        if (readyTime > 1.0f)
        {
            return SEScreenReturn.READY;
        }
        //Go!!の表示
        else if( readyTime > 0.0f)
        {
            // This branch runs once, because it deactivates the object; later calls in the Go
            // window return GOING.
            if (gameObject.active)
            {
                if (ReadySign)
				{
					Destroy(ReadySign);
					Destroy(ReadyFBX);
				}

                if (GoSign)
                {
                    GoSign.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
					DiscoFBX = Instantiate(DiscoFBX) as GameObject;
					DiscoFBX.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
					DiscoFBX.transform.localEulerAngles = new Vector3(0,180,0);
                    if(AudioPlayer.GetInstance()){
                        AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Start");
                    }
                }
                gameObject.active = false;
                gameObject.renderer.enabled = false;
                return SEScreenReturn.GO;
            }
            return SEScreenReturn.GOING;
        }
        else
        {
            // Destroyed objects test false on later frames, so END keeps being returned without
            // destroying anything again.
            if (GoSign)
            {
				Destroy(GoSign);
				Destroy(DiscoFBX);
            }
            return SEScreenReturn.END;
        }
    }

    // Update is called once per frame
    void Update()
    {
		// Example: ShowMoreSecSign(12) sets 12. After 0.3 s it holds 11.7, so moresecSign + 1 is
		// 12.7, which truncates to 12 and selects SecMats[1] for tens and SecMats[2] for ones.
		if (moresecSign != -1.0f)
		{
			secMoreText.renderer.enabled = true;
			originalTimeText.renderer.enabled = false;
			
			moresecSign -= Time.deltaTime;
			if (moresecSign + 1.0f >= 10)
			{
				SecMoreSec10Sign.renderer.enabled = false;
				SecMoreSec10Sign.renderer.material = SecMats[Mathf.Max(0, (int)(moresecSign + 1) / 10)];
			}
			else
			{
				SecMoreSec10Sign.renderer.enabled = false;
			}
			// Below -1 the remainder turns negative (-3 % 10 is -3), and Mathf.Max clamps the
			// index to 0.
			SecMoreSecSign.renderer.material = SecMats[Mathf.Max(0, (int)(moresecSign + 1) % 10)];
			if (moresecSign + 1.0f <= 0.0f)
			{
				secMoreText.text = "0";
			} else {
				secMoreText.text = ((int)(moresecSign + 1)).ToString();
			}

			// While time remains, the sign slides left at 20 units per second only until x reaches
			// 0; after the count runs out it keeps sliding left every frame.
			if (moresecSign > 0.0f)
			{
				if (SecMoreSign.transform.localPosition.x > 0.0f)
				{
					SecMoreSign.transform.Translate(-Time.deltaTime * 20.0f, 0, 0);
				}
			} else {
				SecMoreSign.transform.Translate(-Time.deltaTime * 20.0f, 0, 0);
			}
		}
		
        //終了スプライトの更新
        if (finishSignTime >= 0.0f && GameoverSign != null)
        {
            finishSignTime += Time.deltaTime;
            // Scale is the base captured in ShowFinishScreen times the curve value at the elapsed
            // time.
            GameoverSign.transform.localScale = finishDefaultScale * finishScaleCurve.Evaluate(finishSignTime);
        }

        //ラストダンススプライトの更新
        if (lastDanceSignTime >= 0.0f && LastDanceSign != null)
        {
            lastDanceSignTime += Time.deltaTime;
            // Reuses finishScaleCurve, so both signs grow with the same curve.
            LastDanceSign.transform.localScale = lastDanceDefaultScale * finishScaleCurve.Evaluate(lastDanceSignTime);
        }

    }

    public void ShowFinishScreen()
    {
        GameoverSign.transform.localPosition = new Vector3(GameoverSign.transform.localPosition.x, GameoverSign.transform.localPosition.y, -40.0f);
        finishSignTime = 0.0f;
        // Captures the current scale as the base that the curve multiplies in Update.
        finishDefaultScale = GameoverSign.transform.localScale;
		GameOverFBX.SetActive(true);
		// Reactivates this object; Unity calls Update only on an active object, so the timer
		// advances only after this.
		gameObject.active = true;
    }
    public void HideFinishScreen()
    {
        GameoverSign.transform.localPosition = new Vector3(GameoverSign.transform.localPosition.x, GameoverSign.transform.localPosition.y, -40.0f);
        GameOverFBX.SetActive(false);
    }
    public Boolean IsFinishScreenOn()
    {
        // Judged only by GameOverFBX's local z being exactly -30, not by whether it is active.
        if (GameOverFBX.transform.localPosition.z == -30.0f)
        {
            return true;
        }
        return false;
    }
    public void ShowLastDanceScreen()
    {
        LastDanceSign.transform.localPosition = new Vector3(LastDanceSign.transform.localPosition.x, LastDanceSign.transform.localPosition.y, -10.0f);
        lastDanceSignTime = 0.0f;
        lastDanceDefaultScale = LastDanceSign.transform.localScale;
        LastDanceSign.renderer.enabled = true;
        LastDanceNumber1Sign.renderer.enabled = true;
        LastDanceNumber10Sign.renderer.enabled = true;
		// The coroutine is started by name, so renaming Co_LastDanceEffect requires changing this
		// string too.
		StartCoroutine("Co_LastDanceEffect");
    }
	
	public IEnumerator Co_LastDanceEffect()
	{
		// Spawns a clone, waits 0.5 s, plays the sound, then destroys the clone about 2.53 s after
		// the start.
		LastDanceFBX = Instantiate(LastDanceFBX) as GameObject;
		LastDanceFBX.transform.position = new Vector3(0.0f, 0.0f, -8.0f);
		LastDanceFBX.transform.localEulerAngles = new Vector3(0,180,0);
		LastDanceFBX.layer = 31;
		yield return new WaitForSeconds(0.5f);
		
        if (AudioPlayer.GetInstance()) {
            AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_LastDance");
        }
        Debug.Log("Perfect Bonus!!");
		yield return new WaitForSeconds(2.03f);
		Destroy(LastDanceFBX);
	}
    public void HideLastDanceScreen()
    {
        // After this, the LastDanceSign check in Update fails, so the scale animation stops.
        Destroy(LastDanceSign);
    }

    public void SetPerfectCounter(int number)
    {
        // Clamped to 0..99 so both digit indexes fall in 0..9; e.g. 47 uses LastDanceNumberMats[4]
        // and [7], so the array needs at least 10 materials.
        if (number > 99)
        {
            number = 99;
        }
        else if (number < 0)
        {
            number = 0;
        }

        LastDanceNumber10Sign.renderer.material = LastDanceNumberMats[number / 10];
        LastDanceNumber1Sign.renderer.material = LastDanceNumberMats[number % 10];

        // Two-digit values bring the tens digit to z 0; single digits push it back to z -40.
        if (number > 9)
        {
            LastDanceNumber10Sign.transform.localPosition = new Vector3(LastDanceNumber10Sign.transform.localPosition.x, LastDanceNumber10Sign.transform.localPosition.y,0.0f);
            LastDanceNumber1Sign.transform.localPosition = new Vector3(LastDanceNumber1Sign.transform.localPosition.x, LastDanceNumber1Sign.transform.localPosition.y, 0.0f);
        }
        else
        {
            LastDanceNumber10Sign.transform.localPosition = new Vector3(LastDanceNumber10Sign.transform.localPosition.x, LastDanceNumber10Sign.transform.localPosition.y, -40.0f);
            LastDanceNumber1Sign.transform.localPosition = new Vector3(LastDanceNumber1Sign.transform.localPosition.x, LastDanceNumber1Sign.transform.localPosition.y, 0.0f);
        }

        //色の初期化
        LastDanceSign.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        // These sharedMaterial calls change the material asset itself, so the tint reaches every
        // renderer that shares it.
        LastDanceNumber1Sign.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        LastDanceNumber10Sign.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));

    }
	
	public void FadeScreen(float alpha)
	{
		gameObject.active = true;
		gameObject.renderer.enabled = true;
		// Tints the overlay black; an alpha of 1 gives 0.4 opacity and 0.5 gives 0.2.
		gameObject.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.0f,0.0f,0.0f,alpha * 0.4f));
	}
	
	public void ShowMoreSecSign(int sec)
	{
		gameObject.active = true;
		SecMoreSign.SetActiveRecursively(true);
		// Starts the countdown in Update; the sign resets to x 0.2 so it slides in again.
		moresecSign = sec;
		SecMoreSign.transform.localPosition = new Vector3(0.2f, SecMoreSign.transform.localPosition.y, -10.0f);
	}
}
