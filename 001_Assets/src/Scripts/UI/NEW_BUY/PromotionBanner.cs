/*
 * A rotating promotion banner. Start counts the images already held in
 * DiscoPandaGamePlatform.promotionList and downloads the rest while loading dots animate.
 * imageLoadedCount is shared with the download coroutines, and whichever side brings it up to the
 * list size calls StartBanner. Co_StartBanner then loops forever. It fades each promotion in over
 * the previous one and points the button at that promotion's skin or panda in pandaBox. It then
 * waits that promotion's delay before moving on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PromotionBanner : MonoBehaviour
{
	public PandaBox pandaBox;
	
	[SerializeField]
	private GameObject frontBanner;

	[SerializeField]
	private GameObject backBanner;

	[SerializeField]
	private GameObject loadingBackground;

	[SerializeField]
	private List<GameObject> loadingDotList;

	[SerializeField]
	private PandaUIButtonCallback button;
	
	private int imageLoadedCount;

	private int bannerIndex;

	public static float Width
	{
		get
		{
			return 4.759259f; 
		}
	}
	public static float Height
	{
		get
		{
			return 6.333333f;
		}
	}
	private void Start()
	{
		frontBanner.renderer.enabled = false;
		backBanner.renderer.enabled = false;
		imageLoadedCount = 0;
		loadingBackground.renderer.enabled = true;
		StartCoroutine("Co_LoadingDot");
			
		if (DiscoPandaGamePlatform.promotionList != null)
		{
			foreach(PROMOTIONINFO promotionInfo in DiscoPandaGamePlatform.promotionList)
			{
				if (promotionInfo.image == null)
				{
					LoadImage(promotionInfo);
				}
				else
					imageLoadedCount++;
			}
		}

		// When every image was already held, the banner starts here; otherwise the last finished
		// download starts it.
		if (imageLoadedCount >= DiscoPandaGamePlatform.promotionList.Count)
		{
			StartBanner();
		}
	}

	/// <summary>
	/// Hides all dots, then lights them one by one every 0.75 s. With three dots they light at 0,
	/// 0.75 and 1.5 s before the cycle restarts. It runs until stopped by name.
	/// </summary>
	private IEnumerator Co_LoadingDot()
	{
		int dotIndex = 0;

		while (true)
		{
			for (int i = 0; i < loadingDotList.Count; i++)
			{
				loadingDotList[i].renderer.enabled = false;
			}
			
			for (int i = 0; i < loadingDotList.Count; i++)
			{
				loadingDotList[i].renderer.enabled = true;
				yield return new WaitForSeconds(0.75f);
			}

			yield return null;
		}
	}

	private void StartBanner()
	{
		// Stopping by string works only because the coroutine was started by the same string name.
		StopCoroutine("Co_LoadingDot");

		// The coroutine may stop mid-cycle, so any dots still lit are hidden here.
		for (int i = 0; i < loadingDotList.Count; i++)
		{
			loadingDotList[i].renderer.enabled = false;
		}

		StartCoroutine("Co_StartBanner");
	}

	private IEnumerator Co_StartBanner()
	{
		frontBanner.renderer.enabled = true;
		backBanner.renderer.enabled = true;
		loadingBackground.renderer.enabled = false;

		frontBanner.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.0f));
		backBanner.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.0f));		

		bannerIndex = 0;
		int frontBannerIndex = 0;
		int backBannerIndex = 0;
		
		float changeDelay = 1.0f;
		float bannerTime = 0.0f;
		float bannerTimeRate = 0.0f;
		
		PROMOTIONINFO promotionInfo = null;
		
		while (true)
		{
			// Front shows the current promotion and back shows the previous one. With 3 promotions
			// and bannerIndex 4, front is 1 and back is 3 mod 3 = 0. On the first pass the back
			// uses the loading background texture.
			frontBannerIndex = bannerIndex % DiscoPandaGamePlatform.promotionList.Count;
			
			if (bannerIndex >= 1)
			{
				backBannerIndex = (bannerIndex - 1) % DiscoPandaGamePlatform.promotionList.Count;
			}
			else
			{
				backBannerIndex = -1;
			}
			
			promotionInfo = DiscoPandaGamePlatform.promotionList[frontBannerIndex];
			PROMOTIONINFO backPromotionInfo = null;

			if (bannerIndex > 0)
			{
				backPromotionInfo = DiscoPandaGamePlatform.promotionList[backBannerIndex];
			}

			frontBanner.renderer.material.SetTexture("_MainTex", promotionInfo.image);

			if (bannerIndex > 0)
			{
				backBanner.renderer.material.SetTexture("_MainTex", backPromotionInfo.image);
			}
			else
			{
				backBanner.renderer.material.SetTexture("_MainTex", loadingBackground.renderer.material.GetTexture("_MainTex"));
			}
			
			bannerTime = 0.0f;
			// Cross-fades over changeDelay seconds: the front alpha rises from 0 to 0.5 and the
			// back alpha falls from 0.5 to 0. The clamp makes the last frame land exactly on those
			// ends.
			while (bannerTime < changeDelay)
			{
				bannerTime += Time.smoothDeltaTime;
				
				if (bannerTime > changeDelay)
					bannerTime = changeDelay;
				
				bannerTimeRate = bannerTime / changeDelay;
				frontBanner.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * (bannerTimeRate)));
				backBanner.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * (1.0f - bannerTimeRate)));

				yield return null;
			}
			
			// The lambda captures the promotionInfo variable, not its current value. Once set, a
			// click acts on whichever promotion is in front, including during the next fade.
			button.pandaUIButtonCallback = () =>
			{
				try
				{
					// If skinId fails to parse, the code falls through to pandaID. If it parses
					// but is 0 or less, the method returns and pandaID is never tried.
					int skinId = int.Parse(promotionInfo.skinId);
					if (skinId > 0)
					{
						pandaBox.SetCurrentPanda(PandaChecker.GetPandaListIndex(skinId), false, skinId);
					}
					return;
				}
				catch
				{
				}

				try
				{
					int pandaId = int.Parse(promotionInfo.pandaID);
					if (pandaId > 0)
					{
						pandaBox.SetCurrentPanda(PandaChecker.GetPandaListIndex(pandaId), false);
					}
				}
				catch
				{
				}
			};
			// Each promotion stays up for its own delay, on top of the one-second fade.
			yield return new WaitForSeconds(promotionInfo.delay);
			bannerIndex++;
		}
	}

	private void LoadImage(PROMOTIONINFO promotionInfo)
	{
		StartCoroutine(Co_Init(promotionInfo));
	}
	
	/// <summary>
	/// An empty imageLink is neither downloaded nor counted toward imageLoadedCount.
	/// </summary>
	private IEnumerator Co_Init(PROMOTIONINFO promotionInfo)
	{
		if (string.IsNullOrEmpty(promotionInfo.imageLink) == false)
		{
			WWW www = new WWW(promotionInfo.imageLink);
			yield return www;

			// On a download error it waits 0.5 s and starts a fresh download for the same
			// promotion. This repeats until a download succeeds.
			if (string.IsNullOrEmpty(www.error) == false)
			{
				yield return new WaitForSeconds(0.5f);
				LoadImage(promotionInfo);
			}
			else
			{
				promotionInfo.image = www.texture;

				imageLoadedCount++;
				if (imageLoadedCount >= DiscoPandaGamePlatform.promotionList.Count)
				{
					StartBanner();
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// True only when the promotion list exists and has at least one entry.
	/// </summary>
	public static bool IsNeedShowPromotion()
	{
		if (DiscoPandaGamePlatform.promotionList != null && DiscoPandaGamePlatform.promotionList.Count > 0)
			return true;
		return false;
	}
}
