using UnityEngine;
using System.Collections;

/// <summary>
/// 화면(page)에 들어올 때 그 화면의 광고 이벤트(로드프레스카) 그림을 띄우는 카메라.
/// 서버가 준 loadFrescaEventList 중 page 가 같은 것을 확률(prob)로 고르고,
/// 이벤트마다 frequency 번까지만 보여줍니다 (0 이면 제한 없음).
/// 그림을 누르면 LoadFrescaButtonScheme 이 scheme 을 실행하고, 닫기(LoadFrescaDeleteWindow)는 Reset() 합니다.
/// </summary>
public class LoadFrescaCam : MonoBehaviour
{
	public GameObject frescaWindow;
	public Renderer frescaImage;
	public LoadFrescaButtonScheme buttonScheme;
	
	private bool showing = false;
	
	private static LoadFrescaCam instance;
	
	void Awake()
	{
		instance = this;
		Reset();
	}
	
	public static LoadFrescaCam GetInstance()
	{
		return instance;
	}
	
	public void StartFresca(string page)
	{
		if(showing)
			return;
		
		foreach(LOADFRESCAEVENTINFO info in DiscoPandaGamePlatform.loadFrescaEventList)
		{
			if(info.page != page)
				continue;
			
			string shownKey = "LoadFrescaShown" + info.eventID;
			int shown = PlayerPrefs.GetInt(shownKey, 0);
			if(info.frequency > 0 && shown >= info.frequency)
				continue;
			
			if(Random.Range(0, 100) >= info.prob)
				continue;
			
			PlayerPrefs.SetInt(shownKey, shown + 1);
			PlayerPrefs.Save();
			
			showing = true;
			StartCoroutine(Co_ShowFresca(info));
			return;
		}
	}
	
	IEnumerator Co_ShowFresca(LOADFRESCAEVENTINFO info)
	{
		WWW www = new WWW(info.imageURL);
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("LoadFrescaCam : image load failed - " + www.error);
			showing = false;
			yield break;
		}
		
		if(frescaImage != null)
			frescaImage.material.mainTexture = www.texture;
		
		if(buttonScheme != null)
		{
			buttonScheme.scheme = info.scheme;
			buttonScheme.eventID = info.eventID;
		}
		
		if(frescaWindow != null)
			frescaWindow.SetActive(true);
		if(camera != null)
			camera.enabled = true;
	}
	
	/// <summary>
	/// 띄운 그림을 닫는다.
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		showing = false;
		
		if(frescaWindow != null)
			frescaWindow.SetActive(false);
		if(camera != null)
			camera.enabled = false;
	}
}
