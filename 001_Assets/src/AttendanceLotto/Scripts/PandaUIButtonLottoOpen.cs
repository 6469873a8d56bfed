/*
 * On click, opens the linked lotto block only when the lotto manager's LottoOpened check passes,
 * and plays a sound if an audio player exists.
 */
using UnityEngine;
using WELROFEN;

public class PandaUIButtonLottoOpen: PandaUIButton
{
	public AttendanceLotto lottoMan;
	public LottoBlock lottoBlock;
    protected override void ButtonClicked()
    {
		if(lottoMan.LottoOpened())
		{
			lottoBlock.OpenLotto();
			if(AudioPlayer.GetInstance())
				AudioPlayer.GetInstance().PlaySoundFile("Game_Result_Hiscore");
		}
	}
}
