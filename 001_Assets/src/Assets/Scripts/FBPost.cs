/*
 * Builds and posts a Facebook feed story that depends on the current scene when this button is
 * pressed. ButtonClicked reads the loaded scene's name and fills LCFacebook.Post with localized
 * strings from PandaUITextMesh.GetText. It adds values from LCSocialPlatform.myUserInfo,
 * RankingList or the last gamble result. Each scene is tested in its own if and the GameResult
 * tests exclude each other, so one press posts at most once; PetLevelUp posts nothing.
 */
using UnityEngine;

public class FBPost : PandaUIButton {

	public int textID_toID;
	public int textID_link;
	public int textID_linkName;
	public int textID_linkCaption;
	public int textID4_linkDesc;
	public int textID5_pic;
	public int textID6_mediaSource;
	
	private int numOfFriend;
	/// <summary>
	/// Set only in the RankUp scene; it keeps its previous value if the player's userId is not
	/// found in RankingList.
	/// </summary>
	public int friendrank;
	
	public FBPostButtonClickedCallback buttonClickedCallback;
	
	
	protected override void ButtonClicked()
	{
		if(Application.loadedLevelName == "NewBadge")
		{ // 메시지 제목
			WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13000),
		 //메시지 본문	 // 포스팅에 사용될 텍스트 다꾸기  >>  'badge + rank' >> 'ex: badge3'
		(string.Format(PandaUITextMesh.GetText(13001), LCSocialPlatform.myUserInfo.badgeName)), 
		 // 피드제목
		PandaUITextMesh.GetText(13002), // 배지 타이틀
          "http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
		}
		
		if(Application.loadedLevelName == "LastWeekRank")		// 최근 주간 랭킹
		{
			// Only ranks 1 to 3 post, each passing the rank and its ordinal suffix into format
			// string 13025, e.g. rank 2 gives arguments 2 and "nd"; any other rank posts nothing.
			if(LCSocialPlatform.myUserInfo.lastWeekRank == 1)// lastweekRank가 1인경우, 2인경우, 3인경우, 그외
			{ // 마지막 순위표 타이틀
				WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13024), 
				string.Format(PandaUITextMesh.GetText (13025), 1, "st"), // Ex: '최고의 댄서 친구들 보다 3rd Place에 올랐습니다.' 
				 // 피드
				PandaUITextMesh.GetText(13026), // 피드 타이틀 
				"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
			} 
			if(LCSocialPlatform.myUserInfo.lastWeekRank == 2)
			{
				WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13024), 
				string.Format(PandaUITextMesh.GetText (13025), 2, "nd"),  
				PandaUITextMesh.GetText(13026), 
				"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
			}
			if(LCSocialPlatform.myUserInfo.lastWeekRank == 3)
			{
				WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13024), 
				string.Format(PandaUITextMesh.GetText (13025), 3, "rd"), 
				PandaUITextMesh.GetText(13026), 
				"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
			}
		}
		
		if(Application.loadedLevelName == "RankUp")
		{
			numOfFriend = LCSocialPlatform.RankingList.Count;
			
			// Stores the player's index plus one, so the post names the entry just after the
			// player, e.g. the player at index 2 gives friendrank 3 and the name from
			// RankingList[3].
			for(int i=0; i<numOfFriend;i++)
			{ // 지인을 추월한 경우 랭킹 순서로 판단
				if(LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.RankingList[i].userId)
				{
					friendrank = i +1;
				}
			}			
			 WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13009),   // 랭크업 타이틀
				string.Format(PandaUITextMesh.GetText(13010), LCSocialPlatform.RankingList[friendrank].userName),
				PandaUITextMesh.GetText(13011),  // 랭크업 피드
				"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
		}
		
		if(Application.loadedLevelName == "PetStore"){
			// The gamble result's name must hold a numeric text ID, since int.Parse throws
			// otherwise; petId picks the matching pet icon image.
			WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13012),
			string.Format(PandaUITextMesh.GetText(13013), PandaUITextMesh.GetText(int.Parse(DiscoPandaGamePlatform.gambleResult.name))),
			PandaUITextMesh.GetText(13014),
			"http://discopandacdn.fenvora.com/FB_Pet_Icons_"+DiscoPandaGamePlatform.gambleResult.petId+".png", null);
		}
		
		// The record post needs both newRecord and a score of at least highScore; a score of at
		// least highScore without newRecord posts nothing here or below.
		if(Application.loadedLevelName == "GameResult" && LCSocialPlatform.myUserInfo.newRecord)		// 개인 최고점 경신 시
		{
			if(LCSocialPlatform.myUserInfo.score >= LCSocialPlatform.myUserInfo.highScore) 	//개인 최고점 경신
			{
				WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13006), 
				string.Format(PandaUITextMesh.GetText(13007), LCSocialPlatform.myUserInfo.score),
				PandaUITextMesh.GetText(13008), 
				"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
			}
		}
		
		// Only a score below highScore reaches the plain score post, so it never overlaps the
		// record post above.
		if(Application.loadedLevelName == "GameResult" && LCSocialPlatform.myUserInfo.score < LCSocialPlatform.myUserInfo.highScore)	// 일반
		{
			WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13003), 
			string.Format(PandaUITextMesh.GetText(13004), LCSocialPlatform.myUserInfo.score), 
			PandaUITextMesh.GetText(13005), 
			"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
		}
		
		// No post is made for this scene; the press is only forwarded to buttonClickedCallback
		// when one is assigned.
		if(Application.loadedLevelName == "PetLevelUp" && buttonClickedCallback != null)	// 펫 레벨
		{ 
			buttonClickedCallback();
		}
		
		if(Application.loadedLevelName == "BuffPanda")
		{
			// The gambled panda's ID gives both its display name for the message and the number in
			// the icon image's file name.
			PANDAINFO obj = PandaChecker.GetPandainfoFromID(DiscoPandaGamePlatform.gamblePandaResult.resultPandaID);
			
			WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13018), 
			string.Format(PandaUITextMesh.GetText(13019), obj.name),
			PandaUITextMesh.GetText(13020), 
			"http://discopandacdn.fenvora.com/FB_Panda_Icons_" +DiscoPandaGamePlatform.gamblePandaResult.resultPandaID+ ".png", null);
		}

		if(Application.loadedLevelName == "LevelUp")
		{
			WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13021), 
			string.Format(PandaUITextMesh.GetText(13022), LCSocialPlatform.myUserInfo.level),
			PandaUITextMesh.GetText(13023), 
			"http://discopandacdn.fenvora.com/FB_App_Icon.png", null);
		}
	}
}
