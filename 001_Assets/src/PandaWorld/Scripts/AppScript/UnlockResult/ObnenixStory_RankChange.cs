/*
 * Renders a rank-change card into an off-screen texture. Awake sets up the same 720×405 render
 * texture and camera as the pet unlock story. It then finds the current user in the ranking list,
 * fills myUser with that entry and fills downUser with the entry just below it. OnDestroy logs a
 * not-posted event unless ObnenixStoryButton_RankChange marked the story done.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObnenixStory_RankChange : MonoBehaviour
{
	public RenderTexture rt;
	public GameObject rtImageTarget;
	
	public ObnenixStoryButton_RankChange ksButton;
	
	public bool DoneObnenixStory;
	
	
	
	public RankUpUserInfo myUser;
	public RankUpUserInfo downUser;
	
	/// <summary>
	/// Set directly on downUser's picture for the two fixed user IDs checked in Awake, instead of
	/// loading a profile image.
	/// </summary>
	public Texture2D mameImage;
	public Texture2D pandaeriImage;

	void Awake()
	{
		rt = new RenderTexture(720, 405, 16, RenderTextureFormat.Default);
	
		camera.targetTexture = rt;
		
		camera.aspect = 1.7333333f;

		rtImageTarget.renderer.material.SetTexture("_MainTex", rt);
		
		int max = LCSocialPlatform.RankingList.Count;
		for( int i=0; i<max; i++)
		{
			if(LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.RankingList[i].userId)
			{
				myUser.SetRanking( i + 1 );
				myUser.username.text = LCSocialPlatform.RankingList[ i ].userName;
				myUser.score.text = string.Format("{0:###,###,##0}" , LCSocialPlatform.RankingList[ i ].score);
				
				LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, myUser.picture, LCSocialPlatform.RankingList[ i ].userId, false);
				
				// When the user is last in the list, downUser only gets the same rank number; its
				// name, score and picture are left as they are.
				if(i == max - 1)
				{
					downUser.SetRanking( i + 1);
					return;
				}
				
				// Example: a user at index 2 gets rank 3 on myUser, and downUser shows index 3 as
				// rank 4.
				i++;
			
				downUser.SetRanking( i + 1 );
				downUser.username.text = LCSocialPlatform.RankingList[ i ].userName;
				downUser.score.text = string.Format("{0:###,###,##0}" , LCSocialPlatform.RankingList[ i ].score);

				if(LCSocialPlatform.RankingList[ i ].userId == "89370524253473969")
				{
					downUser.picture.renderer.material.SetTexture("_MainTex", mameImage);
				}
				else if(LCSocialPlatform.RankingList[ i ].userId == "89527447580887680")
				{
					downUser.picture.renderer.material.SetTexture("_MainTex", pandaeriImage);
				}
				else
				{
					LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, downUser.picture, LCSocialPlatform.RankingList[ i ].userId, false);
				}

				i--;

				return;
			}
		}
		
		// Reached only when the current user's ID isn't in the ranking list.
		DoneObnenixStory = false;
	}

	void OnDestroy()
	{
		if(DoneObnenixStory == false)
		{
			Dictionary<string, string> kpi_params = new Dictionary<string, string>();
			kpi_params.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			kpi_params.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			kpi_params.Add("ObnenixPost", false.ToString());
			LCFlurry.LogFlurryWithParameters("Scene_RankChange", false, kpi_params);
		}
	}
}
