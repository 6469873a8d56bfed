/*
 * A paged help modal. Next and Prev move the page index, and Refrash swaps the page material and
 * updates the "n / total" text. Refrash also hides both arrows until a coroutine re-enables those
 * valid for the page after a wait. The back button stays hidden until the last page, then appears
 * with its scale animation. Start also turns off the loading screen and logs the user's level and
 * id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PandaUITutorial : ConfirmModal
{
	public Material[] m_ListHelpMaterial= new Material[3];
	// 도움말 이미지에 사용할 MeshRenderer
	public MeshRenderer m_RenderHelp = null;
	
	public GameObject m_BtnNext = null;
	public GameObject m_BtnPrev = null;
	public TextMesh m_TxtPageInfo = null;
	
	/// <summary>
	/// Next and Prev do not clamp this; it stays in range only because the arrows are hidden at the
	/// first and last pages.
	/// </summary>
	private int m_Index = 0;
	public bool m_SoundPlay = true;
	
	public float	m_BtnWaitTime = 0.2f;

	void OnDestroy()
	{
		if( m_SoundPlay )
		{
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Replaces the inspector value at start, so arrows reappear half a second after each page
		// change.
		m_BtnWaitTime = 0.5f;
		
		m_Index = 0;
		m_BtnPrev.active = false;
		Refrash();
		
		GameManager.LoadingScreenOff();
		
		//BackButton disable;
		backButton.gameObject.SetActiveRecursively(false);
		
		Dictionary<string, string> logData = new Dictionary<string, string>();
		logData.Add("UserLevel",LCSocialPlatform.myUserInfo.level.ToString());
		logData.Add( "UserID", LCSocialPlatform.myUserInfo.userId );
		LCFlurry.LogFlurryWithParameters("Intro_GameResult", false, logData);
	}

	// 다음 페이지.
	public void Next()
	{
		++m_Index;
		Refrash();
	}

	// 이전 페이지.
	public void Prev()
	{
		--m_Index;
		Refrash();
	}

	public void Refrash()
	{
		if( m_SoundPlay && null != AudioPlayer.GetInstance() )
		{
		}
		
		m_BtnPrev.active = false;
		m_BtnNext.active = false;
		
		// Started by name on every page change; each run reads the current index, so a late run
		// still sets the right arrows.
		StartCoroutine("Co_ActiveWaitTime");
		
		m_RenderHelp.material = m_ListHelpMaterial[m_Index];
		m_TxtPageInfo.text = string.Format("{0} / {1}", (m_Index + 1), this.m_ListHelpMaterial.Length);


		// With three materials, index 2 shows "3 / 3" and reveals the back button; the active
		// check stops it from re-running the scale animation.
		if( m_Index == m_ListHelpMaterial.Length-1 && !backButton.gameObject.active)
		{
			backButton.gameObject.SetActiveRecursively(true);
			backButton.GetComponent<ScaleAnim>().Start();
		}
	}
	
	IEnumerator Co_ActiveWaitTime()
	{
		yield return new WaitForSeconds(m_BtnWaitTime);

		 this.m_BtnPrev.active = ( m_Index == 0 ) ? false : true;
		 this.m_BtnNext.active = ( m_Index == (this.m_ListHelpMaterial.Length-1) ) ? false : true;
	}
}
