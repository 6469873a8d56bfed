using UnityEngine;

public class PandaUIButtonOpenModal : PandaUIButton
{
	//확인 창 프리팹
	public ConfirmModal confirmModalPrefab;
	
	//확인 창 문구 (usingTextTable 이면 텍스트 테이블 번호 사용)
	public bool usingTextTable;
	public int textTitleNum;
	public int textBodyNum;
	public string textTitle;
	public string textBody;
	
	//확인 후 결과 창 프리팹 (없으면 띄우지 않음)
	public ConfirmModal confirmedModalPrefab;
	public int confirmedTextTitleNum;
	public int confirmedTextBodyNum;
	public string confirmedTextTitle;
	public string confirmedTextBody;
	
	//열린 확인 창
	protected ConfirmModal cm;
	//열린 결과 창
	protected ConfirmModal confirmed;
	
	protected override void ButtonClicked()
	{
		cm = Instantiate(confirmModalPrefab) as ConfirmModal;
		cm.modalConfirmCallback = GotConfirmFromModal;
		
		if(usingTextTable)
		{
			cm.textTitle.text = PandaUITextMesh.GetText(textTitleNum);
			cm.textBody.text = PandaUITextMesh.GetText(textBodyNum);
		}
		else
		{
			cm.textTitle.text = textTitle;
			cm.textBody.text = textBody;
		}
	}
	
	//확인 창에서 확인을 눌렀을 때. 기본은 결과 창을 띄운다.
	protected virtual void GotConfirmFromModal()
	{
		if(confirmedModalPrefab == null)
			return;
		
		confirmed = Instantiate(confirmedModalPrefab) as ConfirmModal;
		confirmed.modalConfirmCallback = GotConfirmFromModalC;
		
		if(usingTextTable)
		{
			confirmed.textTitle.text = PandaUITextMesh.GetText(confirmedTextTitleNum);
			confirmed.textBody.text = PandaUITextMesh.GetText(confirmedTextBodyNum);
		}
		else
		{
			confirmed.textTitle.text = confirmedTextTitle;
			confirmed.textBody.text = confirmedTextBody;
		}
	}
	
	//결과 창에서 확인을 눌렀을 때
	protected virtual void GotConfirmFromModalC()
	{
	}
}
