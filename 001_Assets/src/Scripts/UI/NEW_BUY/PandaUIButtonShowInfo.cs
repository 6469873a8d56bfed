/*
 * Instantiates a PandaInfo window and passes pandaNum and pandaSkinID. OpenWindow lets other
 * scripts trigger the same action as a click.
 */
using UnityEngine;

public class PandaUIButtonShowInfo : PandaUIButton
{
	public int pandaNum;
	public int pandaSkinID = -1;	// 판다가 스킨 판다일 경우
	public PandaInfo m_Prefab;

	#region members of PandaUIButton
	protected override void Update ()
	{
		base.Update ();
	}
	#endregion
	#region Button
	protected override void ButtonClicked()
	{
		PandaInfo pi = Instantiate(m_Prefab) as PandaInfo;
		pi.SetInfo(pandaNum, pandaSkinID);
	}
	public void OpenWindow()
	{
		ButtonClicked();
	}
	#endregion Button
}
