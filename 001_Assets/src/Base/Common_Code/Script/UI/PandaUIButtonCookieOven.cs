/*
 * Runs a single timed cookie oven as a button with three states taken from bakingTimer: idle,
 * baking and done. The done time is cached in a static field and saved as six PlayerPrefs date
 * parts, so a bake survives restarts. Start, Update and SetMaterial pick the material, countdown
 * text and rotation from those states. ButtonClicked either starts a bake, shows a progress modal,
 * or clears the saved time and hands out the result.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PandaUIButtonCookieOven : PandaUIButton
{
	/// <summary>
	/// -99999 marks that no done time is loaded, and bakingTimer also returns it when nothing is
	/// saved.
	/// </summary>
	static double cookieDoneTime = -99999;
	public static double bakingTimer{
		get{
			if(cookieDoneTime == -99999)
			{
				int year = PlayerPrefs.GetInt ("cookieDoneDateYear", 0);
				int month = PlayerPrefs.GetInt ("cookieDoneDateMonth", 0);
				int day = PlayerPrefs.GetInt ("cookieDoneDateDay", 0);
				int hour = PlayerPrefs.GetInt ("cookieDoneDateHour", 0);
				int minute = PlayerPrefs.GetInt ("cookieDoneDateMinute", 0);
				int second = PlayerPrefs.GetInt ("cookieDoneDateSecond", 0);

				// A year of 0 means the key is absent, so the sentinel is returned without caching
				// and the prefs are read again on the next call.
				if(year == 0)
					return -99999;

				DateTime datetime = new DateTime(year,month,day,hour,minute,second);
	            cookieDoneTime = RestAPI.ConvertToUnixTimestamp(datetime);
	        }

            // Remaining time against server time. For example, a done time of 5000 and a server
            // time of 4400 give 600, and a past done time gives a negative value.
            return cookieDoneTime - LCPlatform.currentServerUnixTime;
	    }
        set{
            // The value is a duration from now. With server time 1000 and a value of 3600, the
            // done time becomes 4600, kept in the cache and saved as date parts flushed by Save.
            cookieDoneTime = LCPlatform.currentServerUnixTime + value;
            
            DateTime datetime = RestAPI.ConvertFromUnixTimestamp(((LCPlatform.currentServerUnixTime + value)));
        
            PlayerPrefs.SetInt("cookieDoneDateYear", datetime.Year);
            PlayerPrefs.SetInt("cookieDoneDateMonth", datetime.Month);
            PlayerPrefs.SetInt("cookieDoneDateDay", datetime.Day);
            PlayerPrefs.SetInt("cookieDoneDateHour", datetime.Hour);
            PlayerPrefs.SetInt("cookieDoneDateMinute", datetime.Minute);
            PlayerPrefs.SetInt("cookieDoneDateSecond", datetime.Second);
        
            PlayerPrefs.Save();
        }

	}
    
    public Material ovenReady;
    public Material ovenCooking;
    public Material ovenDone;

    public TextMesh timeText;
    public GameObject cookieBakingModal;
    public GameObject cookieDoneModal;

    public AnimationCurve rotateAC;

	protected override void Start()
	{
		base.Start();
        
        SetMaterial();

        // A bake that already finished when the scene starts is collected at once through
        // ButtonClicked.
        if (bakingTimer == -99999)
        {
            return;
        }
        else if (bakingTimer <= 0)//시간이 지난 경우
        {
            ButtonClicked();
            return;
        }
	}

    void SetMaterial()
    {
        if (bakingTimer == -99999)
        {
            gameObject.renderer.material = ovenReady;
            timeText.renderer.enabled = false;
        }
        else if (bakingTimer > 0)
        {
            gameObject.renderer.material = ovenCooking;
            timeText.renderer.enabled = true;
        }
        else//시간이 지난 경우
        {
            gameObject.renderer.material = ovenDone;
            timeText.renderer.enabled = false;
        }
    }
	

	protected override void Update () 
	{
		base.Update();
        if (bakingTimer == -99999)
        {
            transform.eulerAngles = new Vector3(0, 0, rotateAC.Evaluate(Time.timeSinceLevelLoad));
        }
        else if (bakingTimer > 0)
        {
            // For example, 3725 gives 1:02:05, with hours unpadded and minutes and seconds as two
            // digits.
            timeText.text = string.Format("{0}:{1:00}:{2:00}", (int)bakingTimer / 3600, ((int)bakingTimer % 3600) / 60, ((int)bakingTimer % 3600) % 60);
        }
        else//시간이 지난 경우
        {
            transform.eulerAngles = new Vector3(0, 0, rotateAC.Evaluate(Time.timeSinceLevelLoad));
        }
        // This runs every frame so the material and text visibility follow the state once the
        // countdown crosses zero.
        SetMaterial();
	}


    protected override void ButtonClicked()
    {
        if (bakingTimer == -99999)
        {
            // 쿠키 만들기 시작
            bakingTimer = int.Parse(PandaUITextMesh.GetServerText(40000));
            // The notification uses the same server-text value as the timer, so both point at the
            // same finish moment.
            LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.FinishCookieOven, int.Parse(PandaUITextMesh.GetServerText(40000)));

			Dictionary<string,string> param = new Dictionary<string,string>();
			param.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			param.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			LCFlurry.LogFlurryWithParameters("Event_CookieBook", false, param);

            AudioPlayer.GetInstance().PlaySoundFile("CookieOven_Start");
        }
        else if (bakingTimer > 0)
        {
            // 쿠키 굽는 중
            Instantiate(cookieBakingModal);
        }
        else
        {
            // 쿠키 받기
            PlayerPrefs.DeleteKey("cookieDoneDateYear");
            PlayerPrefs.DeleteKey("cookieDoneDateMonth");
            PlayerPrefs.DeleteKey("cookieDoneDateDay");
            PlayerPrefs.DeleteKey("cookieDoneDateHour");
            PlayerPrefs.DeleteKey("cookieDoneDateMinute");
            PlayerPrefs.DeleteKey("cookieDoneDateSecond");
            // Resetting the cache after deleting the keys is what returns bakingTimer to the idle
            // sentinel. Otherwise the cached past time would keep the oven in the done state.
            cookieDoneTime = -99999;
            Instantiate(cookieDoneModal);

            LCNotification.LocalNotificationCancel(LOCALPUSHTYPE.FinishCookieOven);
            LCNotification.LocalNotificationCancel(LOCALPUSHTYPE.FeedBackCookieOven);

			Dictionary<string,string> param = new Dictionary<string,string>();
			param.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			param.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			LCFlurry.LogFlurryWithParameters("Event_CookieGet", false, param);
            
            AudioPlayer.GetInstance().PlaySoundFile("CookieOven_resultpopup");
        }
    }
}
