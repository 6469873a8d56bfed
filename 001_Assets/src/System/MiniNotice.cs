/*
 * Shows one notice at the position and text of its MiniNoticeInfo, and the close button destroys
 * it. A Once notice writes its Id to PlayerPrefs so it is not shown again, and an Always notice
 * loses its close button.
 */
using UnityEngine;

public class MiniNotice : MonoBehaviour
{
	[SerializeField]
	private			PandaUIButtonCallback				_close;								
	[SerializeField]
	private			TextMesh							_text;
	
	public void Awake()
	{
		_close.pandaUIButtonCallback	= Close;	
	}
	
	public void SetNotice(  MiniNoticeInfo info)
	{
		this.transform.position	= new Vector3( info.CoordinateX, info.CoordinateY, -20);
		_text.text				= info.Text;
		
		switch( info.eType)
		{
		case EMINI_NOTICE_TYPE.Once:
		{
			PlayerPrefs.SetString( info.Id, "T");
			break;
		}
		case EMINI_NOTICE_TYPE.Always:
		{
			Destroy( _close.gameObject);
			break;
		}
		case EMINI_NOTICE_TYPE.Repeat:	break;
		}
	}
	
	private void Close()
	{
		Destroy( this.gameObject);
	}
}
