/*
 * Defines the notice record and a scene-wide manager that requests notices over RestAPI at start
 * and, when CheckMiniNotice is called for a scene, spawns a prefab per eligible notice.
 * Eligibility needs Activation set and no PlayerPrefs entry under the notice Id, which MiniNotice
 * writes for Once notices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum EMINI_NOTICE_TYPE
{
	Once,					// 한번만 받음
	Always,					// 무조건 항상 보여줌, 닫을수 없는 공지
	Repeat					// 닫으면 다시 볼 수 있음
}

public enum EMINI_NOTICE_SCENE
{
	MYWORLD,				// 마이월드
	RESULT,					// 결과창
	NEXTSTAGE,				// 다음스테이지	
	CoinStore				// 코인상점
}

public enum EMINI_NOTICE_SIZE
{
	Small,
	Middle,
	Big
}

public class MiniNoticeInfo
{
	public string					Id						{ get; set; }
	public EMINI_NOTICE_TYPE 		eType					{ get; set; }
	public EMINI_NOTICE_SCENE		ePage 					{ get; set; }
	public float					CoordinateX				{ get; set; }
	public float					CoordinateY				{ get; set; }
	public EMINI_NOTICE_SIZE		eSize					{ get; set; }
	public string					Text					{ get; set; }
	public 	bool					Activation				{ get; set; }
	
	public override string ToString()
	{
		return string.Format ("[MiniNoticeInfo: Id={0}, eType={1}, ePage={2}, CoordinateX={3}, CoordinateY={4}, eSize={5}, Text={6}, Activation={7}]", Id, eType, ePage, CoordinateX, CoordinateY, eSize, Text, Activation);
	}
}

public class MiniNoticeMgr : MonoBehaviour
{
	#region Getter Setter :
	private 		static				MiniNoticeMgr				_inst;
	public static						MiniNoticeMgr				Inst
	{
		get
		{
			// Inst logs an error but still returns null if no manager has woken yet.
			if( _inst == null)
			{
				Debug.LogError( "Error~");
			}
			
			return _inst;
		}
	}
	#endregion
	
	#region 저장된 공지 리스트
	public	List<MiniNoticeInfo>			NoticeList 					= new List<MiniNoticeInfo>();
	#endregion
	
	#region Unity Method ==========================================
	
	void Awake()
	{
		_inst								= this;
	}
	
	void Start ()
	{
		RestAPI.singleton.GetMiniNotice( RestAPICallback);
	}
	#endregion
	
	#region Public Method =========================================

	// 현재 페이지 상에 조건에 맞는 미니 공지를 보여준다~
	public void	CheckMiniNotice( EMINI_NOTICE_SCENE eScene)
	{
		foreach( MiniNoticeInfo Info in NoticeList )
		{
			if( Info.ePage == eScene && AllowMinoNotice( Info))
			{
				//	조건이 맞다고 판단하면 사이즈별로 공지 UI를 띄워준다~
				if( Info.eSize != EMINI_NOTICE_SIZE.Small )
				{
					// Small notices are skipped; others load a Resources prefab named from the
					// size, e.g. MiniNotice_Middle for Middle.
					GameObject pa			= GameObject.Instantiate( Resources.Load( "MiniNotice_" + Info.eSize)) as GameObject;
					MiniNotice noitce		= pa.GetComponent<MiniNotice>();
					
					if( noitce != null)
					{
						noitce.SetNotice( Info);
					}
				}
			}
		}
	}
	#endregion
	#region Private Method ==========================================

	//	공지 미니 노티가 활성화 되어있으며, 보여줘서는 안 될 공지인지 판단하자~
	private bool AllowMinoNotice( MiniNoticeInfo info)
	{
		// 비활성화
		if( ! info.Activation )
		{
			return false;
		}
		
		// Any stored non-empty string under the Id hides the notice, not only the "T" that
		// MiniNotice writes.
		if( ! string.IsNullOrEmpty( PlayerPrefs.GetString( info.Id )))
		{
			return false;
		}
		
		return true;
	}

	//	서버 미니노티스 Data 받아오기	
	private void RestAPICallback(System.Collections.Hashtable returnData)
	{
		// A nonzero status re-requests with this same callback, so requests repeat until one
		// returns status 0; returnData["status"] must hold a boxed int for the cast.
		if ((int)returnData["status"] != 0)
		{				
			RestAPI.singleton.GetMiniNotice( RestAPICallback);
		}
		else
		{
			foreach( MiniNoticeInfo Info in NoticeList )
			{
				Debug.Log( Info.ToString());
			}
		}
	}
	
	#endregion
}
