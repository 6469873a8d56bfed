using UnityEngine;
using IXNEBEX;

/// <summary>
/// 버튼을 누르면 팝업을 띄웁니다.
/// </summary>
public class PandaUIButtonGuestLoginPopup : PandaUIButton
{
	public GameObject popup;
	
	void Awake()
	{}

	protected override void ButtonClicked()
	{
		Instantiate(popup);
		
	}
}
