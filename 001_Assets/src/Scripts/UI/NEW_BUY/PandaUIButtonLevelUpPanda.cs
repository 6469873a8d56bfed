/*
 * A button that levels up the panda or skin named by pandaID. A click first checks the connection.
 * It then looks the id up in PandaList and opens a confirm modal with two routes: LevelUpPanda,
 * paid with coin or cash, and LevelUpTicketPanda, paid with a ticket. Each route shows the loading
 * screen, sends a server request and logs an analytics event. Both callbacks store pandaID in
 * PlayerPrefs and reload the level on success. Without a confirm modal assigned, a click levels up
 * at once.
 */
using UnityEngine;
using System.Collections;

public class PandaUIButtonLevelUpPanda : PandaUIButton
{
	public string pandaID;
	
	public ConfirmModal_PandaLevelUp confirmModal;
	public ErrorNotice connectionError;
	
	/// <summary>
	/// Copied from the panda's info in LevelUpPanda just before the request is sent.
	/// </summary>
	int pandaLevelUpPrice;
	COSTTYPE pandaLevelUpPriceType;
	int pandaLevel;

	#region Button
	protected override void ButtonClicked()
	{
		if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

		// With no modal prefab assigned, the lookup is skipped and LevelUpPanda runs directly.
		if (confirmModal != null)
		{
			PANDAINFO levelUpPandaInfo = null;

			// A top-level id match ends the whole search. A skin match breaks only the inner loop,
			// so later pandas are still scanned.
			for(int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
			{
				if (DiscoPandaGamePlatform.PandaList[i].id == this.pandaID)
				{
					levelUpPandaInfo = DiscoPandaGamePlatform.PandaList[i];
					break;
				}
				else if (DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo != null && DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo.Count > 0)
				{
					for(int j = 0; j < DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo.Count; j++)
					{
						if (DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo[j].id == this.pandaID)
						{
							levelUpPandaInfo = DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo[j];
							break;
						}
					}
				}
			}
			
			// If the id matches nothing, the click shows nothing.
			if (levelUpPandaInfo != null)
			{
				ConfirmModal_PandaLevelUp cmpl = Instantiate(confirmModal) as ConfirmModal_PandaLevelUp;	// 해당 패널의 모달 보이기.
				cmpl.modalConfirmCallback = LevelUpPanda;
				cmpl.SetPandaInfo(levelUpPandaInfo);	// 여기서 넘겨줌.
				cmpl.buttonLevelUpTicket.pandaUIButtonCallback = LevelUpTicketPanda;
			}
		}
		else
			LevelUpPanda();
	}
	#endregion Button
	
	void LevelUpPanda()
	{
		// Checked again because the confirm can come well after the click.
		if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

		PANDAINFO pandaInfo = PandaChecker.GetPandainfoFromID(int.Parse(this.pandaID));
		this.pandaLevel = pandaInfo.level;
		this.pandaLevelUpPrice = (int)pandaInfo.levelupCost;
		this.pandaLevelUpPriceType = pandaInfo.levelupCostType;

		GameManager.ShotLoadingScreenOn(true);
		IXNEBEX.Server.Request.Panda.LevelUp(LevelUpCallback, pandaID);
		// The event reports the balance left after paying. For example, coin 1000 and a cost of
		// 300 send "700", with "1" marking coin and "3" marking cash.
		if (pandaInfo.levelupCostType == COSTTYPE.COIN)
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "LevelUp;" + pandaID + ";;;;;;;;;" + LCSocialPlatform.myUserInfo.level, "1", pandaInfo.levelupCost.ToString(), (LCSocialPlatform.myUserInfo.coin - pandaInfo.levelupCost).ToString());
		if (pandaInfo.levelupCostType == COSTTYPE.CASH)
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "LevelUp;" + pandaID + ";;;;;;;;;" + LCSocialPlatform.myUserInfo.level, "3", pandaInfo.levelupCost.ToString(), (LCSocialPlatform.myUserInfo.cash - pandaInfo.levelupCost).ToString());
	}
	void LevelUpTicketPanda()
	{
		if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

		PANDAINFO pandaInfo = PandaChecker.GetPandainfoFromID(int.Parse(this.pandaID));

		GameManager.ShotLoadingScreenOn(true);
		IXNEBEX.Server.Request.Panda.LevelUpTicket(LevelUpTicketCallback, pandaID, "panda");
			
		// The ticket count is read before the server reply, so it is the count before this use.
		ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "LevelUp;" + pandaID + ";;;;;;;;;" + LCSocialPlatform.myUserInfo.level, "LevelUpTicket", "1", LCSocialPlatform.myUserInfo.levelUpTicket.ToString());
	}

	/// <summary>
	/// Only a Success result acts. On a common error it turns the loading screen off and stays.
	/// Otherwise it saves pandaID under a PlayerPrefs key and reloads the current level. TryAgain
	/// and other results change nothing here.
	/// </summary>
	private void LevelUpCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
			case WELROFEN.LCRestAPIResultType.TryAgain:
				break;
			case WELROFEN.LCRestAPIResultType.Success:
				if (IXNEBEX.Server.CheckCommonError(returnTable) == true)
				{
					GameManager.LoadingScreenOff();

					return;
				}

				PlayerPrefs.SetString("PandaIDForBuffPandaSelect", pandaID);
				
				Application.LoadLevel(Application.loadedLevel);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Same handling as LevelUpCallback, for the ticket request.
	/// </summary>
	private void LevelUpTicketCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
			case WELROFEN.LCRestAPIResultType.TryAgain:
				break;
			case WELROFEN.LCRestAPIResultType.Success:
				if (IXNEBEX.Server.CheckCommonError(returnTable) == true)
				{
					GameManager.LoadingScreenOff();
					return;
				}

				PlayerPrefs.SetString("PandaIDForBuffPandaSelect", pandaID);

				Application.LoadLevel(Application.loadedLevel);
				break;
			default:
				break;
		}
	}
}
