/*
 * After login, shows event and notice windows from the platform's lists and waits until every one
 * of them is gone before loading the game start scene. Start resets the window list, shows a
 * spinning loader and starts the login process, whose callback leads to StartGame and then the
 * Co_StartGame coroutine. Each window builder adds its object to the shared windows list and gives
 * the window a delete callback that removes it again, and the wait loop reads that list. Image
 * windows read a PNG cache in the asset path and download only when the file is missing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using IXNEBEX;

/// <summary>
/// 로그인 후 이벤트/공지 창을 띄우고, 창이 모두 닫히면 다음 씬으로 넘어갑니다.
/// </summary>
public class LoginObjectGlobal : MonoBehaviour
{
	#region Member Variable
	[SerializeField]
	private TextMesh loadingTextMesh;
	
	[SerializeField]
	private GameObject shortLoadingObject;
	
	[SerializeField]
	private FacebookLoginProcess loginProcess;
	
	/// <summary>
	/// Holds every open event or notice window; filled by the Load methods, emptied by each
	/// window's delete callback, and reset in Start.
	/// </summary>
	public List<GameObject> windows;
	
	public EventNotice eventNoticeImagePrefab;
	
	public EventNotice eventNoticeTextPrefab;
	
	public Notice companyNoticeImagePrefab;
	
	public Notice companyNoticeTextPrefab;
	#endregion Member Variable
	
	#region Mono Function
	// Use this for initialization
	void Start()
	{
		windows = new List<GameObject>();
		
		GameManager.isLoginEventWindow = true;
		
		// 접속중...
		loadingTextMesh.text = PandaUITextMesh.GetText(1001);
		
		SetShortLoading(true);

		if (LCGooglePlayGames.isInit == false)
		{
			LCGooglePlayGames.Init();
		}
		
		if(loginProcess != null)
		{
			loginProcess.StartLoginProcess(delegate {
				// The callback can arrive after this object is destroyed; Unity's null comparison
				// on a destroyed object then skips StartGame.
				if(this != null)
					StartGame();
			}, true
			);
		}
		
	}

	#endregion Mono Function

	private void StartGame()
	{
		// Platform notifications are cleared and all local notifications cancelled before any
		// window appears.
		LCPlatform.ClearAllNotification();
		LCNotification.AllLocalNotificationCancel();
		
		// 나머지 큰 작업들이 끝난 후에 CompanyNotice 처리 시작.
		if(this != null)
			StartCoroutine(Co_StartGame());
	}
	
	/// <summary>
	/// 회사 광고를 보여주는등 한 이후, 다음 씬으로 넘어감.
	/// </summary>
	/// <returns></returns>
	IEnumerator Co_StartGame()
	{
		// 회사 광고가 보여야지만 게임이 시작된다
		while(!GameManager.companylogoPassed)
			yield return null;
		
		Debug.Log("Company Logo Passed");
		
		// Windows are stacked along z: the first shown item sits at -25 and each later shown item
		// 5 further, so two events and then one notice get -25, -30 and -35.
		int windowZ = 0;
		
		windowZ += -25;
		
		// Server time, not device time, decides today for the saved choices below, and only its
		// day of month is compared.
		DateTime now = LCTimeHelper.ConvertFromUnixTimestamp(LCPlatform.currentServerUnixTime);
		
			// 이벤트가 존재할 경우
			foreach(EVENTINFO eventInfo in LCPlatform.eventList)
			{
				// -1 means no saved choice exists for this event id.
				int save = PlayerPrefs.GetInt(string.Format("EventID_{0}", eventInfo.id), -1);
				Debug.Log("eventInfo.imageURL = " + eventInfo.imageUrl);
				Debug.Log("eventInfo.description = " + eventInfo.description);
				
				// A window is skipped only when the login event flag is on and the saved value is
				// today's day of month or 99; otherwise it is shown.
				if(
				(GameManager.isLoginEventWindow && save != -1 && (save == now.Day || save == 99))
				)
				{
				}
				else
				{
					// 이미지가 존재할 경우
					if(string.IsNullOrEmpty(eventInfo.imageUrl) == false)
					{
						// An image URL takes precedence over a description; an item with neither
						// makes no window but still moves windowZ.
						StartCoroutine(LoadEventNoticeImage(eventInfo.id, eventInfo.imageUrl, eventInfo.pageLinkUrl, windowZ, eventInfo.isCheckBox));
					}
					else
					// 텍스트 이벤트일 경우
					if(string.IsNullOrEmpty(eventInfo.description) == false)
					{
						LoadEventNoticeText(eventInfo.id, eventInfo.title, eventInfo.description, eventInfo.pageLinkUrl, windowZ, eventInfo.isCheckBox);
					}
					
					windowZ += -5;
				}
			}
		

			foreach(NOTICEINFO noticeInfo in LCPlatform.noticeList)
			{
				// Same rule as for events, but under a NoticeID_ key, so an event and a notice
				// with the same id keep separate choices.
				int save = PlayerPrefs.GetInt(string.Format("NoticeID_{0}", noticeInfo.id), -1);
				Debug.Log("noticeInfo.imageURL = " + noticeInfo.imageUrl);
				Debug.Log("noticeInfo.description = " + noticeInfo.description);
				
				if(
				(GameManager.isLoginEventWindow && save != -1 && (save == now.Day || save == 99))
				)
				{
				}
				else
				{
					// 이미지
					if(noticeInfo.imageUrl != null && noticeInfo.imageUrl != string.Empty)
					{
						StartCoroutine(LoadCompanyNoticeImage(noticeInfo.id, noticeInfo.imageUrl, windowZ, noticeInfo.isCheckBox));
					}
					// 텍스트
					else if(noticeInfo.description != null && noticeInfo.description != string.Empty)
					{
						LoadCompanyNoticeText(noticeInfo.id, noticeInfo.title, noticeInfo.description, windowZ, noticeInfo.isCheckBox);
					}
					
					windowZ += -5;
				}
			}
		
		Debug.Log("Check that How Many Event/Notice windows are");
		
		bool isThereWindow = true;
		while (isThereWindow == true)
		{
			yield return null;
			
			if(windows.Count == 0)
				isThereWindow = false;
			else
			{
				// Looks for any entry still alive; destroyed windows compare equal to null in
				// Unity, so reaching i == Count means every entry is gone and the wait ends, while
				// the first live entry breaks out and waiting goes on.
				for (var i = 0; i <= windows.Count; i++)
				{
					if(i == windows.Count)
					{
						isThereWindow = false;
						break;
					}
					
					if(windows[i] != null)
						break;
				}
			}
			
		}
		Debug.Log("Event/Notice windows Destroyed all");
					
		Application.LoadLevel("GameStartSceneSelector");

	}
	
	/// <summary>
	/// 公告的图片与文本生成
	/// </summary>
	private IEnumerator LoadEventNoticeImage(string id, string imageurl, string url, float posZ, bool isCheckBox)
	{
		Debug.Log("Event Notice Image Loading...");
		
		EventNotice eventNotice = Instantiate(eventNoticeImagePrefab) as EventNotice;
		eventNotice.transform.Translate(0, 0, posZ);
		
		eventNotice.ID = id;
		
		eventNotice.deleteCallback = delegate {
			windows.Remove(eventNotice.gameObject);
		};
		
		// Added before the download yields, so the wait loop already counts this window while its
		// image loads.
		windows.Add(eventNotice.gameObject);
		
		// Only an empty link removes the link button; a null link is not equal to string.Empty and
		// is assigned.
		if (url != string.Empty)
		{
			eventNotice.URLButton.URL = url;
		}
		else
		{
			Destroy(eventNotice.URLButton.gameObject);
		}
		
		// Without the check box option, each of the four check box parts that exists is removed.
		if (isCheckBox == false)
		{
			if (eventNotice.checkBoxNever != null)
				Destroy(eventNotice.checkBoxNever.gameObject);
			if (eventNotice.checkBoxNeverString != null)
				Destroy(eventNotice.checkBoxNeverString.gameObject);
			if (eventNotice.checkBoxToday != null)
				Destroy(eventNotice.checkBoxToday.gameObject);
			if (eventNotice.checkBoxTodayString != null)
				Destroy(eventNotice.checkBoxTodayString.gameObject);
		}
		
		// The cache file is EventImage_<id>.png in the asset path; for id "7" it reads or writes
		// EventImage_7.png.
		var path = string.Format("{0}/{1}", SystemCore.GetAssetPath(), "EventImage_" + id + ".png");
		
		if (LCFileManager.FileExists(path) == true)
		{
			Debug.LogError("Image Exist!");
			byte[] imageData = LCFileManager.FileReadAllBytes(path);
			// LoadImage replaces the 50x50 size with the image's own size.
			Texture2D image = new Texture2D(50, 50, TextureFormat.ARGB32, false);
			image.LoadImage(imageData);
			
			eventNotice.ImageBox.renderer.material.SetTexture("_MainTex", image);
		}
		else
		{

			Debug.LogError("Image not Exist!");
			WWW www = new WWW(imageurl);
			yield return www;
			
			if(www.error == null)
			{
				// The window may be closed during the download, so the texture is set only if it
				// still exists; the PNG is cached either way.
				if(eventNotice != null && eventNotice.ImageBox != null)
				{
					eventNotice.ImageBox.renderer.material.SetTexture("_MainTex", www.texture);
				}
				
				LCFileManager.FileWriteAllBytes(path, www.texture.EncodeToPNG());
			}
			else
			{
				Debug.Log("LoadEventNoticeImage error = " + www.error);
			}
		}
	}
	
	private void LoadEventNoticeText(string id, string title, string body, string url, float posZ, bool isCheckBox)
	{
		EventNotice eventNotice = Instantiate(eventNoticeTextPrefab) as EventNotice;
		eventNotice.transform.Translate(0, 0, posZ);
		
		eventNotice.ID = id;
		eventNotice.textTitle.text = title;
		eventNotice.textBody.text = body;
		eventNotice.deleteCallback = delegate {
			windows.Remove(eventNotice.gameObject);
		};
		
		if (url != string.Empty)
		{
			eventNotice.URLButton.URL = url;
		}
		else
		{
			Destroy(eventNotice.URLButton.gameObject);
		}
		
		if (isCheckBox == false)
		{
			if (eventNotice.checkBoxNever != null)
				Destroy(eventNotice.checkBoxNever.gameObject);
			if (eventNotice.checkBoxNeverString != null)
				Destroy(eventNotice.checkBoxNeverString.gameObject);
			if (eventNotice.checkBoxToday != null)
				Destroy(eventNotice.checkBoxToday.gameObject);
			if (eventNotice.checkBoxTodayString != null)
				Destroy(eventNotice.checkBoxTodayString.gameObject);
		}
		
		// Added at the end; nothing yields before this, so the wait loop sees the window on its
		// first check.
		windows.Add(eventNotice.gameObject);
	}

	/// <summary>
	/// Same cache and download steps as the event image, under NoticeImage_&lt;id&gt;.png, but with
	/// no link button.
	/// </summary>
	private IEnumerator LoadCompanyNoticeImage(string id, string imageurl, float posZ, bool isCheckBox)
	{
		Debug.Log("Notice Image Loading...");

		Notice notice = Instantiate(companyNoticeImagePrefab) as Notice;

		notice.ID = id;
		notice.transform.Translate(0, 0, posZ);
		notice.deleteCallback = delegate {
			windows.Remove(notice.gameObject);
		};
		windows.Add(notice.gameObject);


		if (isCheckBox == false)
		{
			if (notice.checkBoxNever != null)
				Destroy(notice.checkBoxNever.gameObject);
			if (notice.checkBoxNeverString != null)
				Destroy(notice.checkBoxNeverString.gameObject);
			if (notice.checkBoxToday != null)
				Destroy(notice.checkBoxToday.gameObject);
			if (notice.checkBoxTodayString != null)
				Destroy(notice.checkBoxTodayString.gameObject);
		}
		
		var path = string.Format("{0}/{1}", SystemCore.GetAssetPath(), "NoticeImage_" + id + ".png");
		
		if (LCFileManager.FileExists(path) == true)
		{
			Debug.LogError("Image Exist!");
			byte[] imageData = LCFileManager.FileReadAllBytes(path);
			Texture2D image = new Texture2D(50, 50, TextureFormat.ARGB32, false);
			image.LoadImage(imageData);
			
			notice.Image.renderer.material.SetTexture("_MainTex", image);
		}
		else
		{
			
			WWW www = new WWW(imageurl);
			yield return www;
			
			if(www.error == null)
			{
				if(notice != null && notice.Image != null)
				{
					notice.Image.renderer.material.SetTexture("_MainTex", www.texture);
				}
				
				LCFileManager.FileWriteAllBytes(path, www.texture.EncodeToPNG());
			}
			else
			{
				Debug.Log("LoadCompanyNoticeImage error = " + www.error);
			}
		}
	}
	
	private void LoadCompanyNoticeText(string id, string title, string body, float posZ, bool isCheckBox)
	{
		Notice notice = Instantiate(companyNoticeTextPrefab) as Notice;
		notice.transform.Translate(0, 0, posZ);
		
		notice.ID = id;
		notice.textTitle.text = title;
		notice.textBody.text = body;
		notice.deleteCallback = delegate {
			windows.Remove(notice.gameObject);
		};

		if (isCheckBox == false)
		{
			if (notice.checkBoxNever != null)
				Destroy(notice.checkBoxNever.gameObject);
			if (notice.checkBoxNeverString != null)
				Destroy(notice.checkBoxNeverString.gameObject);
			if (notice.checkBoxToday != null)
				Destroy(notice.checkBoxToday.gameObject);
			if (notice.checkBoxTodayString != null)
				Destroy(notice.checkBoxTodayString.gameObject);
		}
		
		windows.Add(notice.gameObject);
	}
	
	/// <summary>
	/// Starts and stops the spin coroutine by name, since StopCoroutine with a string only stops
	/// coroutines started with a string; with no loader object this does nothing.
	/// </summary>
	private void SetShortLoading(bool isShow)
	{
		if (shortLoadingObject != null)
		{
			if (isShow == true)
			{
				shortLoadingObject.renderer.enabled = true;
				StartCoroutine("Co_ShotLoadingAnim");
			}
			else
			{
				shortLoadingObject.renderer.enabled = false;
				StopCoroutine("Co_ShotLoadingAnim");
			}
		}
	}
	
	public virtual IEnumerator Co_ShotLoadingAnim()
	{
		Vector3 axis = new Vector3(0.0f, 0.0f, 1.0f);
		while (true)
		{
			// Turns the loader by -0.1 around its local z axis every frame until the coroutine is
			// stopped.
			shortLoadingObject.transform.RotateAroundLocal(axis, -0.1f);
			yield return null;
		}
	}

}
