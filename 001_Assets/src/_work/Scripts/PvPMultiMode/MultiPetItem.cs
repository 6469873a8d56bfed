/*
 * Drives one selectable pet card in the multiplayer pet picker: it looks up its pet record by ID
 * in DiscoPandaGamePlatform.petList, fills in the name, level, price and free-use display, and
 * toggles between selected and unselected looks. Awake resolves the record first so that Start's
 * InitPet, and the properties it reads, have data. Clicks flip the selection and report it to the
 * owning MultiPetItemWindow, which in turn asks the card whether it is selectable. Each frame,
 * Update dims the card with a curtain and a not-enough-cookie image when the pet cannot be
 * afforded. Sleep mode overrides most of the display and routes selection to the window's sleep
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiPetItem : MonoBehaviour
{
	#region Serialized Properties

	[SerializeField]
	private PandaUIButtonCallback button;

	[SerializeField]
	private List<GameObject> petPrefabList;    // from outside
	public MultiPetItemWindow multiPetItemWindow;

	[SerializeField]
	private GameObject blackCurtain;

	[SerializeField]
	private GameObject imageFreeExperience;

	[SerializeField]
	private TextMesh textExperienceCount;

	[SerializeField]
	private GameObject backgroundSelected;
	[SerializeField]
	private GameObject backgroundUnSelected;
	[SerializeField]
	private GameObject imageLessCookie;

	[SerializeField]
	private GameObject imageLock;

	[SerializeField]
	private GameResultPet expGage;
	[SerializeField]
	private TextMesh textPrice;
	[SerializeField]
	private GameObject imagePriceCoin;
	[SerializeField]
	private GameObject imagePriceCash;
	[SerializeField]
	private TextMesh textName;

	[SerializeField]
	private PetLevelClothes petFBX;     // obj3d clothes
	[SerializeField]
	private Material petMaterial;

	/// <summary>
	/// Current selection state, which drives the background and animation choice in Show and the
	/// toggle in ButtonClick.
	/// </summary>
	[SerializeField]
	private bool isSelected;

	[SerializeField]
	private PetServerID initPetID;      // for hard coding init value

	#endregion

	public GameObject PetFBX
	{
		get { return petFBX.gameObject; }
	}

	void Awake()
	{
		// Only a nonzero initPetID resolves a record; otherwise petInfo stays null, and every Pet*
		// property would fail until something assigns it.
		if (initPetID != 0)
		{
			petInfo = GetPet(initPetID);
		}

		imageFreeExperience.renderer.enabled = false;
		textExperienceCount.renderer.enabled = false;
		hiddenStar.renderer.enabled = false;
	}

	void Start()
	{
		// The click handler is wired in Start rather than Awake, so clicks before the first frame
		// do nothing.
		button.pandaUIButtonCallback = delegate { ButtonClick(); };

		if (initPetID != 0)
		{
			InitPet(GetPet(initPetID));
		}
		
		if (isSleep)
		{
			sleepCurtain.SetActiveRecursively(true);
		}
		else
		{
			sleepCurtain.SetActiveRecursively(false);
		}
	}

	void Update()
	{
		// A sleeping pet or one the player can already pay for hides the curtain. Otherwise the
		// curtain appears only for awake pets whose level is above zero, so locked pets get the
		// lock image instead.
		if (isSleep || IsSelectAble())
		{
			if (blackCurtain.active)
				blackCurtain.active = false;
			if (imageLessCookie.renderer.enabled)
				imageLessCookie.renderer.enabled = false;
		}
		else
		{
			if (!blackCurtain.active && !isSleep && PetLevel > 0)
				blackCurtain.active = true;
			if (!imageLessCookie.renderer.enabled && !isSleep && PetLevel > 0)
				imageLessCookie.renderer.enabled = true;
		}
	}

	private PETINFO GetPet(PetServerID id)
	{
		// Linear scan that parses each id string as an int; returns null if no record matches.
		foreach (PETINFO info in DiscoPandaGamePlatform.petList)
		{
			if (int.Parse(info.id) == (int)id)
				return info;
		}
		return null;
	}

	#region Public Set

	private PETINFO petInfo;
	public PETINFO PetInfo
	{
		get { return petInfo; }
	}

	public PetServerID PetID
	{
		get { return (PetServerID)int.Parse(petInfo.id); }
	}

	public string PetName
	{
		get
		{
			try { return PandaUITextMesh.GetText(int.Parse(petInfo.name)); }
			catch { return string.Empty; }
		}
	}

	public int PetLevel
	{
		// Locked pets report level 0 unless they are free to use. For example, a locked, non-free
		// pet stored at level 3 reads as 0.
		get { return petInfo.isUnlocked ? petInfo.level : (petInfo.freeUse ? petInfo.level : 0); }
	}

	public int PetLevelMax
	{
		get { return petInfo.maxLevel; }
	}

	public int PetLevelHidden
	{
		get { return petInfo.hiddenLevel; }
	}

	public bool PetUnlockHidden
	{
		get { return petInfo.isUnlockHiddenLevel; }
	}

	public bool PetIsFree
	{
		get { return petInfo.freeUse; }
	}

	public COSTTYPE PetCostType
	{
		get { return COSTTYPE.COIN; }
	}

	public int PetCost
	{
		get { return petInfo.costPVP; }
	}

	public int PetFreeExperience
	{
		get
		{
			// Clamps negative counts to 0.
			return Mathf.Max(0, petInfo.freeUseCount);
		}
	}

	public int PetAbilityParameter
	{
		get
		{
			return petInfo.paramPVP;
		}
	}

	public void InitPet(PETINFO petInfo)
	{
		// For example, exp 150 with minExp 100 and maxExp 200 gives 0.5. A maxExp of 0 gives 0.
		float expRatio = petInfo.maxExp > 0 ? (float)(petInfo.exp - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp) : 0;

		if (petInfo.level >= petInfo.maxLevel)
		{
			expRatio = 1;
		}

		textName.text = PetName;
		expGage.level.text = "Lv." + PetLevel.ToString();
		// The level properties read the petInfo field set in Awake, while the free-use and raw
		// level checks below read this parameter. The cap is the hidden level once it is unlocked,
		// otherwise the normal max.
		if ((!PetUnlockHidden && PetLevel >= PetLevelMax) || (PetUnlockHidden && PetLevel >= PetLevelHidden))
		{
			expGage.level.text = "MAX";
			hiddenStar.renderer.enabled = true;
		}
		// PetCostType always returns COIN, so the coin icon shows and the cash icon hides.
		imagePriceCash.renderer.enabled = PetCostType == COSTTYPE.CASH ? true : false;
		imagePriceCoin.renderer.enabled = PetCostType == COSTTYPE.COIN ? true : false;
		textPrice.text = PetCost.ToString();

		if (petInfo.freeUse)
		{
			imageLock.renderer.enabled = false;
			imageFreeExperience.renderer.enabled = true;
			textExperienceCount.renderer.enabled = true;
			textExperienceCount.text = petInfo.freeUseCount.ToString();
			textPrice.renderer.enabled = false;

			petFBX.SetLevel(petInfo.level);
			petMaterial.SetFloat("_Bright", 1.0f);
		}
		else if (PetLevel > 0)
		{
			imageLock.renderer.enabled = false;
			petFBX.SetLevel(PetLevel);
			petMaterial.SetFloat("_Bright", 1.0f);
		}
		else
		{
			// Locked pets are shown as a dimmed max-level model with no gauge or price.
			imageLock.renderer.enabled = true;
			petFBX.SetLevel(PetLevelMax);
			petMaterial.SetFloat("_Bright", 0.3f);
			expGage.gameObject.SetActiveRecursively(false);
			textPrice.renderer.enabled = false;
			imagePriceCash.renderer.enabled = false;
			imagePriceCoin.renderer.enabled = false;
		}

		// Sleep mode runs last so that it overrides whatever the branches above enabled.
		if (isSleep)
		{
			hiddenStar.renderer.enabled = false;
			imageLock.renderer.enabled = false;
			petMaterial.SetFloat("_Bright", 0.3f);
			petFBX.SetLevel(PetLevelMax);
			expGage.gameObject.SetActiveRecursively(false);
			textPrice.renderer.enabled = false;
			imagePriceCash.renderer.enabled = false;
			imagePriceCoin.renderer.enabled = false;
			imageFreeExperience.renderer.enabled = false;
			textExperienceCount.renderer.enabled = false;
		}

		Show();
	}

	void ButtonClick()
	{
		// Toggles the selection and passes true so the window is notified.
		if (isSelected)
		{
			UnSelect(true);
		}
		else if (!isSelected)
		{
			Select(true);
		}
	}

	public void Show()
	{
		bool is_selected = true;

		// Renderer flags are written only when they differ from the target.
		if (backgroundSelected.renderer.enabled != (isSelected == is_selected))
		{
			backgroundSelected.renderer.enabled = isSelected == is_selected;
		}
		if (backgroundUnSelected.renderer.enabled != !(isSelected == is_selected))
		{
			backgroundUnSelected.renderer.enabled = !(isSelected == is_selected);
		}

		if (isSelected)
		{
			petFBX.animation.CrossFade("Run");
		}
		else
		{
			// Unselected pets play Idle for one frame and then stop, leaving the model in a still
			// pose.
			StartCoroutine(CO_PetIdle(petFBX.gameObject));
		}
	}

	private IEnumerator CO_PetIdle(GameObject petFBX)
	{
		petFBX.animation.Play("Idle");
		yield return null;
		petFBX.animation.Stop();
		yield return null;
	}

	public bool IsSelectable()
	{
		return IsSelectAble();
	}

	public void Select(bool isButtonClick)
	{
		Debug.Log(">>> in Select");
		// A sleeping pet keeps its state and lets the window handle the click instead.
		if (isSleep)
		{
			multiPetItemWindow.PetSleep(this);
			return;
		}

		isSelected = true;
		Show();

		// With false, only this card's look changes and the window is not called.
		if (isButtonClick)
		{
			multiPetItemWindow.PetSelect(this);
		}
	}

	public void UnSelect(bool isButtonClick)
	{
		Debug.Log(">>> in UnSelect");
		isSelected = false;
		Show();

		if (isButtonClick)
		{
			multiPetItemWindow.PetUnselect(this);
		}
	}

	public bool GetIsSelected()
	{
		return this.isSelected;
	}


	bool IsSelectAble()
	{
		// 선택되어 있거나
		if ((multiPetItemWindow != null && multiPetItemWindow.GetSelectedPetID() == PetID))
		{
			return true;
		}

		// 시럽이 충분하거나
		if (PetCostType == COSTTYPE.CASH &&
			SetCash.GetInstance() != null && SetCash.GetInstance().CanCashPaid(PetCost))
		{
			return true;
		}
		// Selectable when the window already holds this pet, or when the matching wallet singleton
		// exists and can pay PetCost.
		if (PetCostType == COSTTYPE.COIN &&
			SetCoin.GetInstance() != null && SetCoin.GetInstance().CanCoinPaid(PetCost))
		{
			return true;
		}

		return false;
	}

	#endregion

	#region For Sleep Mode
	[SerializeField]
	public bool isSleep;
	[SerializeField]
	private GameObject sleepCurtain;
	[SerializeField]
	private GameObject hiddenStar;
	#endregion
}
