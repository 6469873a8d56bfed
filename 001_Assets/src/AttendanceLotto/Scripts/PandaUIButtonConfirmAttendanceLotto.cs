/*
 * Confirm button that closes the attendance lotto. It clears the daily notification flag, the
 * counters and the gamble data, restores time scale, and 1.5 s later shows a notice.
 */
using UnityEngine;
using System.Collections.Generic;
using WELROFEN;

public class PandaUIButtonConfirmAttendanceLotto : PandaUIButton
{
	public AttendanceLotto modalWindow;
	public Notice noticePrefab;
	
	private Notice notice;
	private bool finished = false;
    protected override void Update()
    {
        base.Update();
		// finished is set only after the notice exists, so the lotto window stays until the player
		// closes that notice.
		if(finished && notice == null)
		{	
			Destroy(modalWindow.gameObject);
		}
    }

	public void Click()
	{
		ButtonClicked();
	}
    protected override void ButtonClicked()
    {
        PlayerPrefs.SetInt("DailyNotification", 0);

        Time.timeScale = 1f;

		modalWindow.LottoFinished();
		Invoke("ShowNotice", 1.5f);
		
		// Disabling the collider stops repeated clicks from running the reset twice.
		if(collider != null)
			collider.enabled = false;
		
		LCSocialPlatform.myUserInfo.choco_count = 0;
		LCSocialPlatform.myUserInfo.gambleCount = 0;
		DiscoPandaGamePlatform.continueGambleData = new List<CONTINUEGAMBLEDATA>();
    }
	
	void ShowNotice()
	{
		notice = Instantiate(noticePrefab) as Notice;
		notice.textTitle.text = PandaUITextMesh.GetText(2176);
		notice.textBody.text = PandaUITextMesh.GetText(2177);
		finished = true;
	}
}
