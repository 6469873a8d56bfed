/*
 * A button in the third-pet modal. It reports whether the offered pet was taken, sends an
 * analytics event with the pet's price, and then destroys the modal. The callback is set by the
 * start button's PlayGame.
 */
using UnityEngine;

public class PandaUIButtonUseMorePet : PandaUIButton
{

	public bool morePetSelected;
	public PetServerID itemID;
	public GameStartCallback gameStartCallback;
	public GameObject modalWindow;
	
	protected override void ButtonClicked()
	{
		//바로 게임 스타트로 넘어간다.
		GameStart();
		DeleteModal();
	}

	/// <summary>
	/// The callback runs before the analytics. A pet whose id matches itemID sends Pet_Single_Use
	/// with the first third-choice price and cash minus that price; no matching pet means no event.
	/// </summary>
	public void GameStart() {
		gameStartCallback(morePetSelected,itemID);

		string price = string.Empty;
		foreach (PETINFO pet in DiscoPandaGamePlatform.petList) {
			if (pet.id == ((int)(itemID)).ToString()) {
				price = pet.thirdChoicePrice[0].ToString();
				if (pet.thirdChoicePriceTypeWithPanda == REWARDTYPE.CASH) {
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("Pet_Single_Use" ,itemID.ToString(),"3",price,(LCSocialPlatform.myUserInfo.cash - int.Parse(price)).ToString() );
				}
				if (pet.thirdChoicePriceTypeWithPanda == REWARDTYPE.COIN) {
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("Pet_Single_Use",itemID.ToString(),"3" ,price,(LCSocialPlatform.myUserInfo.cash - int.Parse(price)).ToString() );
				}	
			}
		}
	}
	
	
	private void DeleteModal()
	{
		if(modalWindow)
		{
			Destroy(modalWindow.gameObject);
		}
	}
}
