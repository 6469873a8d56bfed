/*
 * A user profile modal. It logs a Flurry page-view event with the user's level and ID after the
 * base Start. SetBadges maps a badge asset name to slot 0–9, lights that slot and sets the large
 * badge, then sets the class gauge and name colour and writes the badge name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserInfoModal : ConfirmModal
{
	public TextMesh username;

	public TextMesh score;

	public TextMesh highscore;

	public TextMesh level;

	public zneGifAnimation picture;

	public GameObject[] badges;

	public GameObject badge;

	public Material[] badgeOn;

	public Material[] badgeBig;

	public TextMesh badgeName;

	public TextMesh totalFirst;

	public TextMesh totalSecond;

	public TextMesh totalThird;

	public GameObject classGauge;

	public Material[] badgeNameColorMats;

	protected override void Start()
	{
		base.Start();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		LCFlurry.LogFlurryWithParameters("Scene_RankPage_UserPage", false, dictionary);
	}

	public void SetBadges(string badgeAssetName, string badgeName1)
	{
		// The large badge is shown by default and hidden only for an unrecognised name. The name
		// text is written in every case.
		badge.renderer.enabled = true;
		if (badgeAssetName == "UI_UserBadge_01")
		{
			// Only the matched slot is changed. Slots lit by earlier calls stay lit.
			badges[0].renderer.material = badgeOn[0];
			badge.renderer.material = badgeBig[0];
			// For badges 01–07, the gauge steps through 0, 0.18, 0.345, 0.514, 0.673, 0.835 and 1,
			// and the name colour comes from the matching entry.
			classGauge.renderer.material.SetFloat("_Energy", 0f);
			badgeName.renderer.material = badgeNameColorMats[0];
		}
		else if (badgeAssetName == "UI_UserBadge_02")
		{
			badges[1].renderer.material = badgeOn[1];
			badge.renderer.material = badgeBig[1];
			classGauge.renderer.material.SetFloat("_Energy", 0.18f);
			badgeName.renderer.material = badgeNameColorMats[1];
		}
		else if (badgeAssetName == "UI_UserBadge_03")
		{
			badges[2].renderer.material = badgeOn[2];
			badge.renderer.material = badgeBig[2];
			classGauge.renderer.material.SetFloat("_Energy", 0.345f);
			badgeName.renderer.material = badgeNameColorMats[2];
		}
		else if (badgeAssetName == "UI_UserBadge_04")
		{
			badges[3].renderer.material = badgeOn[3];
			badge.renderer.material = badgeBig[3];
			classGauge.renderer.material.SetFloat("_Energy", 0.514f);
			badgeName.renderer.material = badgeNameColorMats[3];
		}
		else if (badgeAssetName == "UI_UserBadge_05")
		{
			badges[4].renderer.material = badgeOn[4];
			badge.renderer.material = badgeBig[4];
			classGauge.renderer.material.SetFloat("_Energy", 0.673f);
			badgeName.renderer.material = badgeNameColorMats[4];
		}
		else if (badgeAssetName == "UI_UserBadge_06")
		{
			badges[5].renderer.material = badgeOn[5];
			badge.renderer.material = badgeBig[5];
			classGauge.renderer.material.SetFloat("_Energy", 0.835f);
			badgeName.renderer.material = badgeNameColorMats[5];
		}
		else if (badgeAssetName == "UI_UserBadge_07")
		{
			badges[6].renderer.material = badgeOn[6];
			badge.renderer.material = badgeBig[6];
			classGauge.renderer.material.SetFloat("_Energy", 1f);
			badgeName.renderer.material = badgeNameColorMats[6];
		}
		else if (badgeAssetName == "UI_UserBadge_08")
		{
			badges[7].renderer.material = badgeOn[7];
			badge.renderer.material = badgeBig[7];
			// Badges 08–10 reset the gauge to 0 and leave the name material as it was.
			classGauge.renderer.material.SetFloat("_Energy", 0f);
		}
		else if (badgeAssetName == "UI_UserBadge_09")
		{
			badges[8].renderer.material = badgeOn[8];
			badge.renderer.material = badgeBig[8];
			classGauge.renderer.material.SetFloat("_Energy", 0f);
		}
		else if (badgeAssetName == "UI_UserBadge_10")
		{
			badges[9].renderer.material = badgeOn[9];
			badge.renderer.material = badgeBig[9];
			classGauge.renderer.material.SetFloat("_Energy", 0f);
		}
		else
		{
			badge.renderer.enabled = false;
		}
		badgeName.text = badgeName1;
	}
}
