/*
 * Shows one buyable multiplayer item as a toggle button whose selection charges or refunds its
 * price at once. SetMultiItemInfo fills the visuals from an item record. It also re-selects the
 * item when a saved PlayerPrefs flag exists and the player can still pay. OnDestroy writes or
 * deletes that flag from the current selection. Update redraws the selected and can't-afford
 * overlays every frame, and ButtonClicked flips selection, caps it at three through MultiItemStore
 * and pushes the item to the hint panel.
 */
using UnityEngine;

public class MultiItem : PandaUIButton 
{
	public GameObject FG;
	
	public bool selected = false;
	public GameObject selectedBG;
	
	public GameObject noCoin;
	public GameObject noCoinBG;
	public MultiItemHint hint;
	
	public GameObject coinIcon;
	public GameObject cashIcon;
	public TextMesh priceMesh;
	public GameObject itemImage;
	public GameObject preOwned;
	public Material[] itemImageMats;
	
	public MULTIITEMINFO itemInfo;
	public COSTTYPE	costType;
	public int costPrice;
		
	[SerializeField] private PandaUIShotNotice shotNoticePref;
		
	void Awake()
	{
		FG.renderer.enabled = true;
	}

	void OnDestroy()
	{
		// Only priced items with a cost type are saved; the key is "PVPItem" plus the id, so id 7
		// uses "PVPItem7".
		if (itemInfo != null && itemInfo.purchaseType != COSTTYPE.UNDEFINED && itemInfo.price > 0)
		{
			string itemName = "PVPItem" + itemInfo.id;
			if (selected)
			{
				PlayerPrefs.SetInt(itemName, 1);
				Debug.LogWarning("Save : " + itemName);
			}
			else
			{
				PlayerPrefs.DeleteKey(itemName);
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		
		// Selected items hide the shortage overlay; otherwise it shows when the balance can't
		// cover the price, and items with another cost type keep their last overlay state.
		if (selected)
		{
			selectedBG.renderer.enabled = true;
			noCoin.renderer.enabled = false;
			noCoinBG.renderer.enabled = false;
		}
		else
		{
			selectedBG.renderer.enabled = false;
			if (itemInfo != null)
			{			
				if (itemInfo.purchaseType == COSTTYPE.CASH)
				{
					if (!SetCash.GetInstance().CanCashPaid(itemInfo.price))
					{
						noCoin.renderer.enabled = true;
						noCoinBG.renderer.enabled = true;
					}
					else
					{
						noCoin.renderer.enabled = false;
						noCoinBG.renderer.enabled = false;
					}
				}
				else if (itemInfo.purchaseType == COSTTYPE.COIN)
				{
					if (!SetCoin.GetInstance().CanCoinPaid(itemInfo.price))
					{
						noCoin.renderer.enabled = true;
						noCoinBG.renderer.enabled = true;
					}
					else
					{
						noCoin.renderer.enabled = false;
						noCoinBG.renderer.enabled = false;
					}
				}
			}
		}
	}
	
	protected override void ButtonClicked()
	{ 
		if (selected)
		{
			// Deselecting refunds by passing the negative price to the same call used for
			// charging.
			if (itemInfo.purchaseType == COSTTYPE.CASH)
			{
				SetCash.GetInstance().SetCashPaid( -itemInfo.price);
			}
			else if (itemInfo.purchaseType == COSTTYPE.COIN)
			{			
				SetCoin.GetInstance().SetCoinPaid(-itemInfo.price);
			}
			selected = false;
		}
		else
		{
			// With three items already selected a notice (text 9015) appears and the method
			// returns before charging or updating the hint.
			if (MultiItemStore.Inst.GetSelectedMultiItems() != null && MultiItemStore.Inst.GetSelectedMultiItems().Count >= 3)
			{
                PandaUIShotNotice clone = Instantiate(shotNoticePref) as PandaUIShotNotice;
                clone.m_TextID = 9015;
                clone.SetNotice();
                return;
			}

			// If the balance is too low the selection stays off and only the hint below changes.
			if (itemInfo.purchaseType == COSTTYPE.CASH)
			{	
				if (SetCash.GetInstance().CanCashPaid(itemInfo.price))
				{
					SetCash.GetInstance().SetCashPaid( itemInfo.price);
					selected = true;
				}
			}
			else if (itemInfo.purchaseType == COSTTYPE.COIN)
			{			
				if (SetCoin.GetInstance().CanCoinPaid(itemInfo.price))
				{
					SetCoin.GetInstance().SetCoinPaid( itemInfo.price);
					selected = true;
				}
			}
		}

		hint.SetHint(itemImage.renderer.material, itemInfo.name, string.Format(itemInfo.description, itemInfo.effectParam));
	}
	
	public void SetMultiItemInfo(MULTIITEMINFO multiItemInfo)
	{
		itemInfo = multiItemInfo;

		// Non-buyable items keep their record but skip all visual setup, so the foreground, icons
		// and price stay as the prefab has them.
		if (multiItemInfo.buyable == false)
		{
			return;
		}

		FG.SetActiveRecursively(false);
		preOwned.renderer.enabled = false;
		
		costType = multiItemInfo.purchaseType;
		costPrice = multiItemInfo.price;
		if (multiItemInfo.purchaseType != COSTTYPE.CASH)
		{
			cashIcon.renderer.enabled = false;
		}
		if (multiItemInfo.purchaseType != COSTTYPE.COIN)
		{
			coinIcon.renderer.enabled = false;
		}
		priceMesh.text = multiItemInfo.price.ToString();
			
		// Uses the material whose main texture name equals assetFilename; with no match the image
		// keeps its current material.
		foreach (Material mat in itemImageMats)
		{
			if (mat.mainTexture.name == multiItemInfo.assetFilename)
			{
				itemImage.renderer.material = mat;
				break;
			}
		}
		
		if (itemInfo.purchaseType != COSTTYPE.UNDEFINED && itemInfo.price > 0)
		{
			string itemName = "PVPItem" + itemInfo.id;
			
			// Restoring a saved selection charges the price again; if the player can no longer
			// pay, the item stays unselected and OnDestroy later deletes the flag.
			if (PlayerPrefs.GetInt(itemName, 0) > 0)
			{
				if (itemInfo.purchaseType == COSTTYPE.CASH && SetCash.GetInstance().CanCashPaid(itemInfo.price))
				{
					SetCash.GetInstance().SetCashPaid( itemInfo.price);
					selected = true;
				}
				else if (itemInfo.purchaseType == COSTTYPE.COIN && SetCoin.GetInstance().CanCoinPaid(itemInfo.price))
				{
					SetCoin.GetInstance().SetCoinPaid( itemInfo.price);
					selected = true;
				}	
			}
		}
	}
}
