/*
 * A button that runs the optional confirm callback, clears the daily notification preference,
 * resumes game time and destroys its modal window.
 */
using UnityEngine;
using WELROFEN;

public class PandaUIButtonConfirmAttendance: PandaUIButton
{
	public GameObject modalWindow;
	// Window 다이얼로그 Notice 되면서 처리할 Callback 함수
	public delegate void ConfirmDelegate();
	public ConfirmDelegate confirmCallback;
	
    protected override void Update()
    {
        base.Update();
    }
	protected override void ButtonClicked()
	{	
		if(confirmCallback != null)
		{
			confirmCallback();	
		}

		PlayerPrefs.SetInt("DailyNotification", 0);
		LCPlatform.CheckDailyNotification();
		
		// Resets the time scale to normal, which resumes game time if it had been slowed or
		// stopped.
		Time.timeScale = 1f;
			
		Destroy(modalWindow.gameObject);		
	}
}
