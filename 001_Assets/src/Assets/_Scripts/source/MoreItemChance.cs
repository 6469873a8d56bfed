/*
 * Fills a pet-use popup for one pet: it sets the description text, spawns the matching pet model
 * under this object, and shows the price, sale markers and currency icon taken from the pet's
 * entry in the server pet list. SetPet first hides the sale sign and all currency icons and points
 * both buttons at the pet. It then looks up the PETINFO whose id equals the enum's integer value
 * written as text. The Hidden pet skips that lookup and uses a fixed model, server text and the
 * cash icon. Once a price is shown, one of the popup-open sounds is picked at random.
 */
using System;
using UnityEngine;

public class MoreItemChance : MonoBehaviour {
	/// <summary>
	/// Pet prefabs by position: indices 0 to 5 follow the order of the non-hidden ids checked in
	/// SetPet, and index 6 is the model used for Hidden.
	/// </summary>
	public PetLevelClothes[] pets;
	public TextMesh petDescription;
	public TextMesh petPrice;
	public UINumberPrinter petPriceOriginal;
	public GameObject SignOnSale;
	public PandaUIButtonUseMorePet button1;
	public PandaUIButtonUseMorePet button2;
	public GameObject coinSign;
	public GameObject cashSign;
	public GameObject energySign;
	public TextMesh petPriceOrigin;
	public Material[] buttonImageMats;
	public GameObject discountType;
	public Material[] discountTypeMats;
	public TextMesh continuousUsingNoticeText;

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetPet(PetServerID itemID){
		// Clears markers left from an earlier call, so only the icon for the current price type
		// ends up visible.
		SignOnSale.SetActiveRecursively(false);
		coinSign.renderer.enabled = false;
		cashSign.renderer.enabled = false;
		energySign.renderer.enabled = false;
		button1.itemID = itemID;
		button2.itemID = itemID;
		
		
		
		
		// The text chosen here is later used as a format string and filled with the pet's param.
		if(itemID == PetServerID.Chick)petDescription.text = PandaUITextMesh.GetText (2058);
		else if(itemID == PetServerID.Chipmunk)petDescription.text = PandaUITextMesh.GetText (2059);
		else if(itemID == PetServerID.Rabbit)petDescription.text = PandaUITextMesh.GetText (2060);
		else if(itemID == PetServerID.Cat)petDescription.text = PandaUITextMesh.GetText (2061);
		else if(itemID == PetServerID.Turtle)petDescription.text = PandaUITextMesh.GetText (2062);
		else if(itemID == PetServerID.Pig)petDescription.text = PandaUITextMesh.GetText (2063);
		else if(itemID == PetServerID.Hidden)petDescription.text = PandaUITextMesh.GetServerText (1002);
		if(itemID != PetServerID.Hidden){
			foreach(PETINFO pi in DiscoPandaGamePlatform.petList){
				// Entries store ids as the enum's integer value in decimal text, so the cast value
				// is converted to a string before comparing.
				if(pi.id == ((int)itemID).ToString()){
					PetLevelClothes pet = null;
					
					if(itemID == PetServerID.Chick){
						pet = Instantiate(pets[0]) as PetLevelClothes;
					}
					else if(itemID == PetServerID.Chipmunk){
						pet = Instantiate(pets[1]) as PetLevelClothes;
					}
					else if(itemID == PetServerID.Rabbit){
						pet = Instantiate(pets[2]) as PetLevelClothes;
					}
					else if(itemID == PetServerID.Cat){
						pet = Instantiate(pets[3]) as PetLevelClothes;
					}
					else if(itemID == PetServerID.Turtle){
						pet = Instantiate(pets[4]) as PetLevelClothes;
					}
					else if(itemID == PetServerID.Pig){
						pet = Instantiate(pets[5]) as PetLevelClothes;
					}
					
					if(itemID == PetServerID.Chick && pi.level >= pi.maxLevel){
						petDescription.text = PandaUITextMesh.GetText (2058);
					}
					
					pet.animation.Play("Dance");
					pet.petMaterial.SetFloat("_Bright", 1f);
					// World position is set first; assigning the parent keeps that world position,
					// and the model then moves and is destroyed with this popup.
					pet.transform.position = new Vector3(0, -2f, -11f);
					pet.transform.parent = this.gameObject.transform;
					pet.SetLevel (pi.level);
					
					// Fills placeholders such as {0} in the description with pi.param.
					petDescription.text = string.Format( petDescription.text, pi.param);
					bool thirdPanda = false;
					if(thirdPanda){
						button1.gameObject.renderer.material = buttonImageMats[1];
						petPrice.text = pi.thirdChoicePriceWithPanda[pi.thirdChoiceUsedCount].ToString();
						
						if(pi.thirdChoiceUsedCount != 0){
							SignOnSale.SetActiveRecursively(true);
							discountType.renderer.material = discountTypeMats[1];
							petPriceOriginal.PrintNumber((int)int.Parse(pi.thirdChoicePriceWithPanda[0].ToString()));
							petPriceOrigin.text = "x"+pi.thirdChoicePriceWithPanda[0].ToString();
							if(pi.thirdChoiceUsedCount > 2)
								continuousUsingNoticeText.renderer.enabled = false;
						}
						
						if(pi.thirdChoicePriceTypeWithPanda == REWARDTYPE.COIN){
							coinSign.renderer.enabled = true;
						}else if(pi.thirdChoicePriceTypeWithPanda == REWARDTYPE.CASH){
							cashSign.renderer.enabled = true;
						}else if(pi.thirdChoicePriceTypeWithPanda == REWARDTYPE.ENERGY){
							energySign.renderer.enabled = true;
						}
						
						int musicSource = UnityEngine.Random.Range(0, 2);
						
						if(pi.thirdChoicePriceTypeWithPanda == REWARDTYPE.COIN){
							musicSource = UnityEngine.Random.Range(0, 3);
						}
						
						if(musicSource == 0) {
							AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen1");
						} else if(musicSource == 1) {
							AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen2");
						} else {
							AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen3");
						}
					}
					else{
						button1.gameObject.renderer.material = buttonImageMats[0];
						// The price list is indexed by how many times this option has been used,
						// so with thirdChoiceUsedCount 2 the label shows thirdChoicePrice[2];
						// index 0 holds the undiscounted price.
						petPrice.text = pi.thirdChoicePrice[pi.thirdChoiceUsedCount].ToString();
						
						// After the first use, the sale sign appears with the index 0 price shown
						// beside the current one.
						if(pi.thirdChoiceUsedCount != 0){
							SignOnSale.SetActiveRecursively(true);
							discountType.renderer.material = discountTypeMats[0];
							petPriceOriginal.PrintNumber((int)int.Parse(pi.thirdChoicePrice[0].ToString()));
							petPriceOrigin.text = "x"+pi.thirdChoicePrice[0].ToString();
						}
						
						if(pi.thirdChoicePriceType == REWARDTYPE.COIN){
							coinSign.renderer.enabled = true;
						}else if(pi.thirdChoicePriceType == REWARDTYPE.CASH){
							cashSign.renderer.enabled = true;
						}else if(pi.thirdChoicePriceType == REWARDTYPE.ENERGY){
							energySign.renderer.enabled = true;
						}
						
						
						// Integer Random.Range excludes its upper bound, so this gives 0 or 1;
						// coin prices widen it to 0 to 2, which lets the third sound play.
						int musicSource = UnityEngine.Random.Range(0, 2);
						if(pi.thirdChoicePriceType == REWARDTYPE.COIN){
							musicSource = UnityEngine.Random.Range(0, 3);
						}
						if(musicSource == 0) {
							AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen1");
						} else if(musicSource == 1) {
							AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen2");
						} else {
							AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen3");
						}
					}
					// Stops at the first matching entry, so only one model is spawned.
					break;
				}
			}
		}
		else{
			// Hidden has no pet-list lookup; its model sits higher (y 2) and its price text comes
			// from server text.
			PetLevelClothes pet =  Instantiate(pets[6]) as PetLevelClothes;
			pet.transform.position = new Vector3(0, 2f, -11f);
			pet.transform.parent = this.gameObject.transform;
			petPrice.text = PandaUITextMesh.GetServerText(1005);
			cashSign.renderer.enabled = true;
			// Only the first two sounds can be picked here.
			int musicSource = UnityEngine.Random.Range(0, 2);
			if(musicSource == 0) {
				AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen1");
			} else if(musicSource == 1) {
				AudioPlayer.GetInstance().PlaySoundFile("Game_Buy3rdAnimal_PopupOpen2");
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
