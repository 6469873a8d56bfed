/*
 * Shows a UserInfoModal for the ranking row at friendNumber, taken from last week's list when
 * m_LastWeek is set; an index outside the list does nothing. Guest names lose their first
 * character and gain a GUEST prefix, so "D_123" becomes "GUEST_123". Scores use comma grouping,
 * and the picture loads from profileUrl.
 */
using UnityEngine;

public class PandaUIButtonOpenUserInfoModal : PandaUIButton
{
	public UserInfoModal userInfoModalPrefab;
	
	public int friendNumber = 0;
	
	//지난주 랭킹의 유저인지
	public bool m_LastWeek = false;
	
	protected override void ButtonClicked()
	{
		SocialUserInfo info = null;
		
		if(m_LastWeek)
		{
			if(friendNumber >= 0 && friendNumber < LCSocialPlatform.lastWeekRankingList.Count)
				info = LCSocialPlatform.lastWeekRankingList[friendNumber];
		}
		else
		{
			if(friendNumber >= 0 && friendNumber < LCSocialPlatform.RankingList.Count)
				info = LCSocialPlatform.RankingList[friendNumber];
		}
		
		if(info == null)
			return;
		
		UserInfoModal modal = Instantiate(userInfoModalPrefab) as UserInfoModal;
		
		// A guest (D_...) is named as the ranking rows name it.
		modal.username.text = info.userName.Contains("D_") ? "GUEST" + info.userName.Remove(0, 1) : info.userName;
		modal.score.text = PandaUITextMesh.ScoreWithComma(info.score);
		modal.highscore.text = PandaUITextMesh.ScoreWithComma(info.allBestScore);
		modal.level.text = info.level.ToString();
		
		// The profile image is always fetched through the AfreecaTV platform here.
		LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, modal.picture, info.profileUrl, false);
		
		modal.SetBadges(info.badgeAssetName, info.badgeName);
	}
}
