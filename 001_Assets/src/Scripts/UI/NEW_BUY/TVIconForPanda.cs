/*
 * Drives a TV icon that opens a confirm modal and then a panda's intro video URL. In Awake, if a
 * panda was just bought, it loads that panda's texts and URL and hides the icon. It opens the
 * modal at once when the panda has an intro URL, then resets the purchase id to -1 so this happens
 * only once. Otherwise it shows the icon only for the panda at buffPanda's big-box index, and only
 * if that panda has an intro URL and is at least level 1. setTV switches the renderer and collider
 * and fills the modal texts.
 */
using UnityEngine;

// 프리미엄 패널 업데이트 될 때 소개 동영상 바로 보여주기.
public class TVIconForPanda : PandaUIButtonOpenModal
{
	private string URL;
	private string bjName;
	
	public BuffPanda buffPanda;

	public void Awake()
	{
		if (DiscoPandaGamePlatform.pandaIDForMovieAfterPurchase > 0)
		{
			int pandaId = DiscoPandaGamePlatform.pandaIDForMovieAfterPurchase;
			setTV(pandaId);
			// Hidden even after setTV enabled it, so only the modal appears for a fresh purchase.
			renderer.enabled = false;
			collider.enabled = false;
			
			if (PandaChecker.IsBJIntroMovieURL(pandaId) == true)
			{
				ButtonClicked();
			}
			else
			{
				setTV(-1);
			}
			DiscoPandaGamePlatform.pandaIDForMovieAfterPurchase = -1;
		}
		else
		{
			bool isMoviePanda = false;

			for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
			{
				PANDAINFO pandaInfo = DiscoPandaGamePlatform.PandaList[i];
				int pandaId = int.Parse(pandaInfo.id);
				
				if (PandaChecker.IsBJIntroMovieURL(pandaId) == true)
				{
					if (pandaInfo.level >= 1)
					{
						// pandaNum is compared with the list index i, so it is a position in
						// PandaList, not a panda id.
						if (buffPanda.pandaBoxBig.pandaNum == i)
						{
							setTV(pandaId);
							isMoviePanda = true;
							break;
						}
					}
				}
			}

			if (isMoviePanda == false)
			{
				setTV(-1);
			}
		}
	}
	/// <summary>
	/// Shows the icon and loads title, body, URL and name only when the id has an intro URL; any
	/// other id hides and disables it.
	/// </summary>
	void setTV(int pandaID = -1)
	{
		if (PandaChecker.IsBJIntroMovieURL(pandaID) == true)
		{
			renderer.enabled = true;
			collider.enabled = true;
			textTitle  = PandaUITextMesh.GetText(2245);
			textBody  = PandaUITextMesh.GetText(2246);
			URL = PandaChecker.GetBJIntroMovieURL(pandaID);
			bjName = PandaChecker.GetBJName(pandaID);
		}
		else
		{
			renderer.enabled = false;
			collider.enabled = false;
		}
	}
	#region Button
	protected override void ButtonClicked()
	{
		cm = Instantiate(confirmModalPrefab) as  ConfirmModal;
		cm.modalConfirmCallback = this.GotConfirmFromModal;
		cm.textTitle.text = textTitle;
		// string.Format puts bjName into the body text's placeholders.
		cm.textBody.text = string.Format(textBody, bjName);
	}
	#endregion Button
	#region Callback
	protected override void GotConfirmFromModal()
	{
		// Opens the URL that setTV stored for the chosen panda.
		Application.OpenURL(URL);
	}
	#endregion
}
