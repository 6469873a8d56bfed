/*
 * Shows one pet's three collection sets. Sets 0 and 1 have three items each and set 2 has one,
 * giving seven slots whose fields are numbered by set and then item. lockSigns is indexed 0 to 6
 * in that same order. Start sets the complete sign, the set titles and a board title formatted
 * with the pet's name. ShowAllCollectionNum works out each set's unclaimed complete-set count and,
 * for each slot, sets the remaining count text, brightness, lock sign and total count.
 * ButtonItemCollectionReward calls ShowAllCollectionNum again after a claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBoard : MonoBehaviour {

	public PetServerID petID;
	public TextMesh collectionTitle1;
	public TextMesh collectionTitle2;
	public TextMesh collectionTitle3;

	public TextMesh collectionCount11;

	public TextMesh collectionCount12;

	public TextMesh collectionCount13;

	public TextMesh collectionCount21;

	public TextMesh collectionCount22;

	public TextMesh collectionCount23;

	public TextMesh collectionCount31;

	public TextMesh collectionTotalCount11;

	public TextMesh collectionTotalCount12;

	public TextMesh collectionTotalCount13;

	public TextMesh collectionTotalCount21;

	public TextMesh collectionTotalCount22;

	public TextMesh collectionTotalCount23;

	public TextMesh collectionTotalCount31;
	
	public GameObject itemImage11;
	public GameObject itemImage12;
	public GameObject itemImage13;
	public GameObject itemImage21;
	public GameObject itemImage22;
	public GameObject itemImage23;
	public GameObject itemImage31;
	

	public GameObject completeSign;

	public TextMesh collectionTitle;

	public GameObject[] lockSigns;



	void Start()
	{
		List<PETGAMBELSETINFO> petGambleCollectionInfo = DiscoPandaGamePlatform.petGambleCollectionInfo [((int)petID).ToString ()];

		// The complete sign shows only when all seven item counts are nonzero.
		if (petGambleCollectionInfo [0].itemList [0].count == 0 
			|| petGambleCollectionInfo [0].itemList [1].count == 0 
			|| petGambleCollectionInfo [0].itemList [2].count == 0 
			|| petGambleCollectionInfo [1].itemList [0].count == 0 
			|| petGambleCollectionInfo [1].itemList [1].count == 0 
			|| petGambleCollectionInfo [1].itemList [2].count == 0 
			|| petGambleCollectionInfo [2].itemList [0].count == 0)
		{
			completeSign.renderer.enabled = false;
		}
		else
		{
			completeSign.renderer.enabled = true;
		}

		collectionTitle1.text = petGambleCollectionInfo [0].setName;
		collectionTitle2.text = petGambleCollectionInfo [1].setName;
		collectionTitle3.text = petGambleCollectionInfo [2].setName;

		// Counts are drawn at Start only when set 0's first item has levelId 1; otherwise they
		// stay as placed in the scene until ShowAllCollectionNum is called.
		if (petGambleCollectionInfo [0].itemList [0].levelId == 1) 
		{
			ShowAllCollectionNum ();
		}

		// petname stays null if no pet entry matches, and the last matching entry wins; the
		// entry's name field is parsed as a text id.
		string petname = null;

		List<PETINFO> petList = DiscoPandaGamePlatform.petList;

		foreach (PETINFO item in petList) 
		{
			if (int.Parse (item.id) == (int)petID) 
			{
				petname = PandaUITextMesh.GetText (int.Parse (item.name));
			}
		}

		collectionTitle.text = string.Format (PandaUITextMesh.GetText (10026), petname);
	}
	void Update () {
	}

	public void ShowAllCollectionNum()
	{
		List<PETGAMBELSETINFO> petGambleCollectionInfo = DiscoPandaGamePlatform.petGambleCollectionInfo [((int)petID).ToString ()];

		// Complete sets not yet rewarded: item counts 4, 2, 3 give 2 complete sets, and with
		// rewardCount 1 the result is 1.
		int showCollectionCount1 = Mathf.Min (petGambleCollectionInfo [0].itemList [0].count, petGambleCollectionInfo [0].itemList [1].count, petGambleCollectionInfo [0].itemList [2].count) - petGambleCollectionInfo [0].rewardCount;
		int showCollectionCount2 = Mathf.Min (petGambleCollectionInfo [1].itemList [0].count, petGambleCollectionInfo [1].itemList [1].count, petGambleCollectionInfo [1].itemList [2].count) - petGambleCollectionInfo [1].rewardCount;
		int showCollectionCount3 = petGambleCollectionInfo [2].itemList [0].count - petGambleCollectionInfo [2].rewardCount;

		// Each slot gets its own item count and its set's unclaimed count; with count 4 and
		// unclaimed 1 the slot reads "x3".
		ShowCollectionNum (this.itemImage11, this.collectionCount11, petGambleCollectionInfo [0].itemList [0].count, showCollectionCount1, this.lockSigns[0]);
		ShowCollectionNum (this.itemImage12, this.collectionCount12, petGambleCollectionInfo [0].itemList [1].count, showCollectionCount1, this.lockSigns[1]);
		ShowCollectionNum (this.itemImage13, this.collectionCount13, petGambleCollectionInfo [0].itemList [2].count, showCollectionCount1, this.lockSigns[2]);

		ShowCollectionNum (this.itemImage21, this.collectionCount21, petGambleCollectionInfo [1].itemList [0].count, showCollectionCount2, this.lockSigns[3]);
		ShowCollectionNum (this.itemImage22, this.collectionCount22, petGambleCollectionInfo [1].itemList [1].count, showCollectionCount2, this.lockSigns[4]);
		ShowCollectionNum (this.itemImage23, this.collectionCount23, petGambleCollectionInfo [1].itemList [2].count, showCollectionCount2, this.lockSigns[5]);

		ShowCollectionNum (this.itemImage31, this.collectionCount31, petGambleCollectionInfo [2].itemList [0].count, showCollectionCount3, lockSigns[6]);

		// The total labels show the raw item count, without the unclaimed sets taken off.
		this.collectionTotalCount11.text = "x" + petGambleCollectionInfo [0].itemList [0].count.ToString ();
		this.collectionTotalCount12.text = "x" + petGambleCollectionInfo [0].itemList [1].count.ToString ();
		this.collectionTotalCount13.text = "x" + petGambleCollectionInfo [0].itemList [2].count.ToString ();

		this.collectionTotalCount21.text = "x" + petGambleCollectionInfo [1].itemList [0].count.ToString ();
		this.collectionTotalCount22.text = "x" + petGambleCollectionInfo [1].itemList [1].count.ToString ();
		this.collectionTotalCount23.text = "x" + petGambleCollectionInfo [1].itemList [2].count.ToString ();

		this.collectionTotalCount31.text = "x" + petGambleCollectionInfo [2].itemList [0].count.ToString ();
	}

	/// <summary>
	/// A zero count dims the slot to 0.1 and shows its lock sign. The text is empty when the
	/// difference is 0 and the second value is 0 or less (count 0, value 0). It reads "x0" and is
	/// dimmed when the difference is 0 otherwise (count 2, value 2). In all other cases it shows
	/// the difference at full brightness. sharedMaterial changes the material asset itself, so
	/// every renderer using that material is affected.
	/// </summary>
	void ShowCollectionNum(
		GameObject targetItemImage, 
		TextMesh targetCollectionCountText, 
		int targetItemList, 
		int recivedRewardCount,
		GameObject lockSign
	){
		if (targetItemList == 0) 
		{
			targetItemImage.renderer.sharedMaterial.SetFloat ("_Bright", 0.1f);
			lockSign.SetActive (true);
		}
		else 
		{
			lockSign.SetActive (false);
		}

		if (targetItemList - recivedRewardCount == 0 && recivedRewardCount <= 0) 
		{
			targetCollectionCountText.text = string.Empty;
		} else if (targetItemList - recivedRewardCount == 0) 
		{
			targetCollectionCountText.text = "x0";
			targetItemImage.renderer.sharedMaterial.SetFloat ("_Bright", 0.1f);
		} else 
		{
			targetCollectionCountText.text = "x" + (targetItemList - recivedRewardCount).ToString ();
			targetItemImage.renderer.sharedMaterial.SetFloat ("_Bright", 1.0f);
		}
	}
}
