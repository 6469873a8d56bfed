/*
 * Three store UI components share one pattern: each resolves a PANDAINFO by index, where -99 means
 * BuffPanda.freePanda and any other index reads DiscoPandaGamePlatform.PandaList.
 * PandaBoxChallenge and PandaBoxSmall are list buttons that style themselves from that entry and,
 * when clicked, pass their index to a shared PandaBox through SetCurrentPanda. PandaInfo is the
 * detail panel: SetInfo fills it, spawns a dancing model and records the shown id in
 * PandaBox.openedID. When either box is filled again and its entry's id matches openedID, it calls
 * SetCurrentPanda, so the detail view comes back after the list is rebuilt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// List button for a panda entry. pandaNum must be set through SetPandaData before a click, because
/// ButtonClicked indexes PandaList with it.
/// </summary>
public class PandaBoxChallenge : PandaUIButton
{
	public TextMesh textName;

	public Material[] pandaBoxMats;

	public GameObject signClass;
	public Material[] classMats;

	public GameObject signLock;

	public int pandaNum;
	public GameObject panda;

	public PandaBox pandaBoxBig;

	/// <summary>
	/// Hands the index to the big box first, then picks a sound for the same entry.
	/// </summary>
	protected override void ButtonClicked() {
		pandaBoxBig.SetCurrentPanda(pandaNum, true);
		
		PANDAINFO pandaInfo;
		// -99 is the index SetFreePandaData gives to the free-panda entry, which lives outside
		// PandaList.
		if (pandaNum == - 99)
		{	
			pandaInfo = BuffPanda.freePanda;
		}else{
			pandaInfo = DiscoPandaGamePlatform.PandaList[pandaNum];
		}
		if(AudioPlayer.GetInstance())
		{
			// Each sound needs its PandaChecker check to pass, and a failed check falls through to
			// the next branch. Example: level 5 of max 5 with the touch sound not allowed tries
			// the upgrade sound, since level ≥ 1. Level 0 can only reach the purchase sound.
			if(pandaInfo.level == pandaInfo.max_level && PandaChecker.IsSoundAble(PandaAudioWhen.PandaStoreTouch, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStoreTouch, pandaInfo) );
			else if(pandaInfo.level >= 1 && PandaChecker.IsSoundAble(PandaAudioWhen.PandaStoreUpgrade, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStoreUpgrade, pandaInfo) );
			else if(PandaChecker.IsSoundAble(PandaAudioWhen.PandaStorePurchase, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStorePurchase, pandaInfo) );
		}
	}

	protected override void Start() {
		base.Start();
	}

	protected override void Update() {
		base.Update();
	}
	
	/// <summary>
	/// Resets the box to material 2 and a hidden lock, then restyles it from PandaList[num]. An
	/// activated entry gets material 3. An entry that is not owned (level below 1) but buyable
	/// shows the lock.
	/// </summary>
	public void SetPandaData(int num) {
		renderer.material = pandaBoxMats[2];
		pandaNum = num;

		textName.text = DiscoPandaGamePlatform.PandaList[num].name;

		signLock.renderer.enabled = false;

		if (DiscoPandaGamePlatform.PandaList[num].activated == true) {
			renderer.material = pandaBoxMats[3];
		} else if (false == (DiscoPandaGamePlatform.PandaList[num].level >= 1) &&
			true == (DiscoPandaGamePlatform.PandaList[num].buyable)) {
				signLock.renderer.enabled = true;
		}

		// Quality "S", "A" and "B" map to classMats 0, 1 and 2. Every other value falls to index
		// 3.
		if (DiscoPandaGamePlatform.PandaList[num].quality == "S")
			signClass.renderer.material = classMats[0];
		else if (DiscoPandaGamePlatform.PandaList[num].quality == "A")
			signClass.renderer.material = classMats[1];
		else if (DiscoPandaGamePlatform.PandaList[num].quality == "B")
			signClass.renderer.material = classMats[2];
		else
			signClass.renderer.material = classMats[3];

		// The id is a string, and int.Parse throws a FormatException if it is not numeric.
		panda.renderer.material.mainTexture = PandaChecker.GetPandaInfoTexture(int.Parse(DiscoPandaGamePlatform.PandaList[num].id));

		// Reopens the detail view for this entry when it is the one PandaInfo last showed.
		if (PandaBox.openedID == DiscoPandaGamePlatform.PandaList[num].id)
		{
			pandaBoxBig.SetCurrentPanda(pandaNum, true);
		}

	}
}

/// <summary>
/// List button that can show a regular panda, a skin (skinID ≥ 0) or the free panda (pandaNum -99).
/// A click marks the box with material 3, and Update later restores its normal look once the big
/// box moves to another panda.
/// </summary>
public class PandaBoxSmall : PandaUIButton
{
	public TextMesh textName;
	public tk2dTextMesh inUseText;
	public GameObject inUseImage;
	public Material[] pandaBoxMats;

	public GameObject signClass;
	public Material[] classMats;

	public GameObject signFree;
	public GameObject signAbilityMulti;
	public GameObject signAbilityRandom;
	public GameObject signAbilityNewbie;
	public GameObject signLock;

	public int pandaNum;
	public int skinID;
	public GameObject panda;

	public GameObject badgeLevelUp;

	public PandaBox pandaBoxBig;

	public GameObject PandaBoxBG;
	public Material[] PandaBoxBGMats;

	public GameObject pandaLockSign;

	// Badge
	private List<GameObject> badgeList = new List<GameObject>();

	protected override void Start()
	{
		base.Start();

		// The background always starts on its first material. PandaBoxBGMats must hold at least
		// one entry.
		PandaBoxBG.renderer.material = PandaBoxBGMats[0];
	}
	
	protected override void ButtonClicked()
	{
		// Passes skinID as well, so the big box can show the same skin this box displays.
		pandaBoxBig.SetCurrentPanda(pandaNum, false, skinID);

		
		PANDAINFO pandaInfo;
		if (pandaNum == -99)
		{	
			pandaInfo = BuffPanda.freePanda;
		}else{
			pandaInfo = DiscoPandaGamePlatform.PandaList[pandaNum];
		}
		// Material 3 marks this box as the clicked one. Update compares textures against this
		// material to find out when the selection has moved on.
		renderer.material = pandaBoxMats[3];
		if(AudioPlayer.GetInstance())
		{
			if(pandaInfo.level == pandaInfo.max_level && PandaChecker.IsSoundAble(PandaAudioWhen.PandaStoreTouch, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStoreTouch, pandaInfo) );
			else if(pandaInfo.level >= 1 && PandaChecker.IsSoundAble(PandaAudioWhen.PandaStoreUpgrade, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStoreUpgrade, pandaInfo) );
			else if(PandaChecker.IsSoundAble(PandaAudioWhen.PandaStorePurchase, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStorePurchase, pandaInfo) );
		}
	}

	protected override void Update()
	{
		base.Update();

		PANDAINFO pandaInfo;
		if (pandaNum == -99)
		{	
			pandaInfo = BuffPanda.freePanda;
		}else{
			pandaInfo = DiscoPandaGamePlatform.PandaList[pandaNum];
		}

		// Restyling waits for BuffPanda.isLoadComplete. It happens only when this box still
		// carries the material-3 texture and the big box's pandaNum differs, so the highlight
		// clears once another box is picked.
		if(BuffPanda.isLoadComplete)
		{
			if(renderer.material.mainTexture == pandaBoxMats[3].mainTexture)
			{
				if(pandaBoxBig.pandaNum != pandaNum)
				{
					SetPandaBox(pandaInfo); 
				}
			}
		}
	}

	/// <summary>
	/// Fills the box from a given free-panda entry and sets pandaNum to -99, which sends later
	/// clicks and Update calls to BuffPanda.freePanda. It skips SetPandaBox, so owned and lock
	/// styling do not apply here.
	/// </summary>
	public void SetFreePandaData(PANDAINFO pandaInfo)
	{
		renderer.material = pandaBoxMats[2];
		inUseImage.SetActive(false);

		pandaNum = -99;
		skinID = -1;
		textName.text = pandaInfo.name;

		signFree.renderer.enabled = false;		 	
		signAbilityMulti.renderer.enabled = false;	 		
		signAbilityRandom.renderer.enabled = false;	 		
		signAbilityNewbie.renderer.enabled = false;	 		
		
		badgeLevelUp.renderer.enabled = false;

		signClass.renderer.enabled = true;
		// While the free panda is in use, the box gets the clicked material and the in-use image.
		if(BuffPanda.usingFreePanda)
		{
			renderer.material = pandaBoxMats[3];
			inUseImage.SetActive(true);

		}
		if (pandaInfo.quality == "S")
			signClass.renderer.material = classMats[0];
		else if (pandaInfo.quality == "A")
			signClass.renderer.material = classMats[1];
		else if (pandaInfo.quality == "B")
			signClass.renderer.material = classMats[2];
		else
			signClass.renderer.material = classMats[3];
		
		panda.renderer.material.mainTexture = PandaChecker.GetPandaInfoTexture(int.Parse(pandaInfo.id));

		if (PandaBox.openedID == pandaInfo.id)
		{
			pandaBoxBig.SetCurrentPanda(pandaNum, false);
		}
	}

	public void SetPandaData(int num)
	{
		SetPandaData(num, -1);
	}

	/// <summary>
	/// Starts from material 0 with the in-use image hidden. SetPandaBox then adds the owned,
	/// in-use, lock or grey styling.
	/// </summary>
	public void SetPandaData(int num, int skinID) {
		renderer.material = pandaBoxMats[0];
		inUseImage.SetActive(false);

		pandaNum = num;
		this.skinID = skinID;

		PANDAINFO pandaInfo = null;
		// A skinID of zero or more reads the entry by id through PandaChecker. -1, which the
		// one-argument overload passes, reads PandaList[num].
		if(skinID >= 0)
		{
			pandaInfo = PandaChecker.GetPandainfoFromID(skinID);
		}
		else
		{
			pandaInfo = DiscoPandaGamePlatform.PandaList[num];
		}

		int activeId = PandaChecker.GetActivePandaID(true);

		textName.text = pandaInfo.name;

		signFree.renderer.enabled = false;		 	
		signAbilityMulti.renderer.enabled = false;	 		
		signAbilityRandom.renderer.enabled = false;	 		
		signAbilityNewbie.renderer.enabled = false;	 		

		badgeLevelUp.renderer.enabled = false;

		signClass.renderer.enabled = true;

		panda.renderer.material.mainTexture = PandaChecker.GetPandaInfoTexture(int.Parse(pandaInfo.id));
		// The alpha-blended shader is set before SetPandaBox, because SetPandaBox may replace it
		// with the grey shader. Swapping this order would undo the greying.
		panda.renderer.material.shader = Shader.Find("Mobile/Particles/Alpha Blended");

		SetPandaBox(pandaInfo);


		if (pandaInfo.quality == "S")
			signClass.renderer.material = classMats[0];
		else if (pandaInfo.quality == "A")
			signClass.renderer.material = classMats[1];
		else if (pandaInfo.quality == "B")
			signClass.renderer.material = classMats[2];
		else
			signClass.renderer.material = classMats[3];
		
		if (PandaBox.openedID == pandaInfo.id)
		{
			pandaBoxBig.SetCurrentPanda(pandaNum, false);
		}
	}

	/// <summary>
	/// Chooses the box look from ownership. Level ≥ 1 gives material 1 and no lock. Otherwise the
	/// box gets material 4, and the model turns grey with _Grey 0.4 when the mission is still
	/// locked or the entry is not buyable.
	/// </summary>
	private void SetPandaBox(PANDAINFO pandaInfo)
	{
		int activeId = PandaChecker.GetActivePandaID(true);
		
		if(renderer.material)
		{
			if(pandaInfo.level >= 1)
			{
				renderer.material = pandaBoxMats[1];	
				signLock.renderer.enabled = false;

				// When every panda is listed, any activated entry shows the in-use image. When
				// only the player's pandas are listed, the id must also equal
				// GetActivePandaID(true).
				if( BuffPanda.isShowOnlyMyPanda == false )
				{
					if (pandaInfo.activated)
					{
						inUseImage.SetActive(true);					
					}
				}
				else
				{
					if (pandaInfo.activated && int.Parse(pandaInfo.id) == activeId)
					{
						inUseImage.SetActive(true);					
					}
				}
			}
			else
			{
				inUseImage.SetActive(false);

				// A locked mission shows the lock sign and greys the model.
				if(!pandaInfo.isMissionUnlocked())
				{
					signLock.renderer.enabled = true;
					renderer.material = pandaBoxMats[4];
					panda.renderer.material.shader = Shader.Find("LoadComplete/GreyTexture");
					panda.renderer.material.SetFloat("_Grey", 0.4f);
				}
				else
				{
					signLock.renderer.enabled = false;
					renderer.material = pandaBoxMats[4];
				}

				// Runs after the mission check and overrides it: an entry that is not buyable
				// hides the lock but stays grey, whatever the mission state.
				if(!pandaInfo.buyable)
				{
					signLock.renderer.enabled = false;
					renderer.material = pandaBoxMats[4];
					panda.renderer.material.shader = Shader.Find("LoadComplete/GreyTexture");
					panda.renderer.material.SetFloat("_Grey", 0.4f);
				}
			}
		}
	}

	void StartBadgeShow()
	{
	}
	
}

/// <summary>
/// Detail panel for one panda. SetInfo hides or resets every field, then shows the level or timer
/// block, the word-wrapped description, the class sign and a dancing model. Update scrolls the
/// description and refreshes the countdown text.
/// </summary>
public class PandaInfo : MonoBehaviour
{
	public TextMesh textName;
	public TextMesh textDesc;
	public TextMesh textLevel;
	public TextMesh textBody;

	public TextMesh textNextLevelDesc;
	public TextMesh textFullLevelDesc;
	public TextMesh textPrice;
	public TextMesh textPriceLevelup;

	public GameObject levelGage;
	public GameObject levelGageParent;

	public GameObject signChallenge;
	public TextMesh signChallengeText;

	public GameObject signDesc;
	public GameObject signLock;
	public GameObject signCash;
	public GameObject signCoin;
	public GameObject signEnergy;

	public GameObject signCashLevelup;
	public GameObject signCoinLevelup;
	public GameObject signEnergyLevelup;

	public GameObject signSale;
	public UINumberPrinter textSaleOriginalPrice;
	public GameObject signChallengeSale;
	public UINumberPrinter textChallengeSaleOriginalPrice;
	public GameObject signBuy;
	public GameObject signBuyNow;
	public GameObject signDiscount;
	public GameObject discountTimer;

	public GameObject boxBottom1;
	public GameObject boxBottom2;

	public PandaUIButtonBuyPanda buttonBuyPanda;
	public PandaUIButtonLevelUpPanda buttonLevelUpPanda;
	public PandaUIButtonPandaNotSale buttonNotSalePanda;
	public PandaUIButtonBuyPandaMoney buttonBuyPandaMoney;

	public GameObject signClass;
	public Material[] classMats;

	public PandaUIButtonBuyPandaChallenge buttonBuyPandaChallenge;
	public TextMesh textChallengePrice;
	
	public GameObject signTimeDesc;
	public TextMesh textTimeDesc;

	private float expireTargetTime;
	private float expireStartTime;
	private float expireNowTime;

	private int pandaNum;

	private Vector3 defaultPos;
	private Vector3 lastMouseInput;
	/// <summary>
	/// Vertical offset of the description body, kept between -4 and 0 by Update.
	/// </summary>
	private float pageScrolled;
	/// <summary>
	/// Records the description's resting position, which Update uses as the base for scrolling.
	/// </summary>
	private void Start() {
		defaultPos = textBody.transform.position;
		expireStartTime = Time.time;
		expireNowTime = Time.time;
	}

	/// <summary>
	/// num -99 selects the free panda. A pandaSkinID above zero reads the entry by id, and anything
	/// else uses PandaList[num]. Most fields are reset first, so nothing from a previously shown
	/// panda remains.
	/// </summary>
	public void SetInfo(int num, int pandaSkinID ) {
		pandaNum = num;
		PANDAINFO pandaInfo;
		if (num == - 99)
		{	
			pandaInfo = BuffPanda.freePanda;
		}else if(pandaSkinID > 0){
			pandaInfo = PandaChecker.GetPandainfoFromID(pandaSkinID);
		}
		else{
			pandaInfo = DiscoPandaGamePlatform.PandaList[num];
		}

		// Stored so the list boxes can reselect this panda when they are filled again.
		PandaBox.openedID = pandaInfo.id;
		buttonBuyPanda.gameObject.SetActiveRecursively(false);
		buttonLevelUpPanda.gameObject.SetActiveRecursively(false);
		buttonBuyPandaMoney.gameObject.SetActiveRecursively(false);
		textName.text = pandaInfo.name;
		textDesc.text = "";
		textLevel.text = "";

		levelGageParent.SetActiveRecursively(false);
		// A default fill of one step. The non-timer branch below replaces it with level /
		// max_level.
		levelGage.renderer.material.SetFloat("_Energy", 1f / pandaInfo.max_level);
		textPrice.text = "";
		textPriceLevelup.text = "";
		signCash.renderer.enabled = false;
		signCoin.renderer.enabled = false;
		signEnergy.renderer.enabled = false;
		signCashLevelup.renderer.enabled = false;
		signCoinLevelup.renderer.enabled = false;
		signEnergyLevelup.renderer.enabled = false;
		signChallenge.SetActiveRecursively(false);
		
		signDesc.renderer.enabled = false;
		signLock.renderer.enabled = false;
		signBuy.renderer.enabled = false;
		signBuyNow.renderer.enabled = false;
		textNextLevelDesc.text = "";
		buttonLevelUpPanda.enabled = false;
		buttonBuyPandaMoney.enabled = false;
		buttonBuyPanda.pandaID = pandaInfo.id;
		buttonLevelUpPanda.pandaID = pandaInfo.id;
		
		buttonNotSalePanda.gameObject.SetActiveRecursively(false);
		
		boxBottom1.renderer.enabled = false;
		boxBottom2.renderer.enabled = false;

		signSale.renderer.enabled = false;
		textSaleOriginalPrice.enabled = false;
		textSaleOriginalPrice.gameObject.SetActiveRecursively(false);
		signChallengeSale.renderer.enabled = false;
		textChallengeSaleOriginalPrice.enabled = false;
		textChallengeSaleOriginalPrice.gameObject.SetActiveRecursively(false);
		buttonBuyPanda.pandaName = pandaInfo.name;
		textFullLevelDesc.text = "";
		buttonNotSalePanda.pandaName = pandaInfo.name;

		signDiscount.renderer.enabled = false;
		discountTimer.active = false;

		buttonBuyPandaChallenge.gameObject.SetActiveRecursively(false);
		buttonBuyPandaChallenge.pandaID = pandaInfo.id;

		signTimeDesc.SetActiveRecursively(false);

		// Owned entries with mission type "minigame_perfect" show the timer block, which Update
		// fills. All others show the level text, description and gauge.
		if (pandaInfo.level > 0 && pandaInfo.missionType == "minigame_perfect") {
			signTimeDesc.SetActiveRecursively(true);
			boxBottom2.renderer.enabled = true;
		} else {
			if (pandaInfo.level > 0)
				textLevel.text = "LV." + pandaInfo.level;
			else
				textLevel.text = "";
			
			signDesc.renderer.enabled = true;

			textDesc.text = pandaInfo.levelDescription;
			levelGageParent.SetActiveRecursively(true);
			// Gauge fill is the owned fraction. For example, level 2 of max 5 gives 0.4.
			levelGage.renderer.material.SetFloat("_Energy", (float)pandaInfo.level / (float)pandaInfo.max_level);
	
			boxBottom2.renderer.enabled = true;
		}

		SetPandaDescription(num, pandaSkinID);

		if (pandaInfo.quality == "S")
			signClass.renderer.material = classMats[0];
		else if (pandaInfo.quality == "A")
			signClass.renderer.material = classMats[1];
		else if (pandaInfo.quality == "B")
			signClass.renderer.material = classMats[2];
		else
			signClass.renderer.material = classMats[3];

		GameObject instPanda = null;
		// The spawned model is placed below, after the sound and long description are set.
		instPanda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(pandaInfo.id)).gameObject;
		
		if (instPanda != null) {
			instPanda.animation.Play("Dance01");
		}
		
		if(AudioPlayer.GetInstance())
		{			
			if(pandaInfo.level == pandaInfo.max_level && PandaChecker.IsSoundAble(PandaAudioWhen.PandaStoreTouch, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStoreTouch, pandaInfo) );
			else if(pandaInfo.level >= 1 && PandaChecker.IsSoundAble(PandaAudioWhen.PandaStoreUpgrade, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStoreUpgrade, pandaInfo) );
			else if(PandaChecker.IsSoundAble(PandaAudioWhen.PandaStorePurchase, pandaInfo))
				AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.PandaStorePurchase, pandaInfo) );
		}
		// The long description comes from a server text chosen by a number PandaChecker derives
		// from the id.
		textFullLevelDesc.text = PandaUITextMesh.GetServerText(PandaChecker.GetPandaDescriptionSettingNumber( int.Parse(pandaInfo.id)) );	

		if (instPanda != null) {
			// Position and rotation are set before parenting. Assigning parent keeps those world
			// values, and from then on the model moves with the panel.
			instPanda.transform.position = new Vector3(-2.5f, 2.5f, -13.0f);
			instPanda.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			instPanda.transform.parent = transform; 
		}
		
	}
	
	/// <summary>
	/// Counts the pets whose isUnlocked flag is set.
	/// </summary>
	private int GetMyPetCount()
	{
		int count = 0;
		foreach( PETINFO petInfo in DiscoPandaGamePlatform.petList)
		{								
			if(petInfo.isUnlocked)
			{
				++count;
			}   		
		}
		
		return count;
	}
	
	/// <summary>
	/// Counts owned pandas, meaning those with level 1 or higher.
	/// </summary>
	private int GetMyPandaCount()
	{
		int count = 0;
		foreach( PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
		{								
			if(pandaInfo.level >= 1)
			{
				++count;
			}   		
		}
		
		return count;
	}
	
	/// <summary>
	/// Turns literal "\n" sequences into line breaks, then wraps the text into lines of at most 19
	/// characters. An existing break within the first 18 characters ends a line early.
	/// </summary>
	private void SetPandaDescription(int num, int skinID)
	{
		string pandaDescription;
		PANDAINFO pandaInfo = null;
		if (num == -99)
		{	
			pandaInfo = BuffPanda.freePanda;
		}else if(skinID > 0)
		{
			pandaInfo = PandaChecker.GetPandainfoFromID(skinID);
		}
		else{
			pandaInfo = DiscoPandaGamePlatform.PandaList[num];
		}

		pandaDescription = pandaInfo.description.Replace("\\n", "\n");

		string pandaDescriptionNew = "";

		int LimitCharNum = 18;


		int newDescriptionLength = LimitCharNum;

		// The bound stays at 18, so the loop runs while more than 18 characters remain. The
		// leftover tail is appended after the loop.
		while (newDescriptionLength < pandaDescription.Length)
		{
			int findCharIndex = pandaDescription.IndexOf("\n", 0, Mathf.Min(newDescriptionLength, pandaDescription.Length));

			// IndexOf searches only the first 18 characters, so any break it finds cuts the line
			// there, break included.
			if (findCharIndex != -1 && findCharIndex < LimitCharNum)
			{
				pandaDescriptionNew += pandaDescription.Substring(0, findCharIndex+1);
				
				pandaDescription = pandaDescription.Substring(findCharIndex+1);
			}
			else
			{
				// With no early break, 19 characters are taken and a newline is added. Example: 40
				// characters with no breaks become lines of 19, 19 and 2.
				pandaDescriptionNew += pandaDescription.Substring(0, (LimitCharNum + 1)) + "\n";
				
				pandaDescription = pandaDescription.Substring(LimitCharNum + 1);				
			}
		}

		pandaDescriptionNew += pandaDescription;

		
		textBody.text = pandaDescriptionNew;
	}

	/// <summary>
	/// A press stores the pointer position. While the button is held, each frame's vertical
	/// movement scrolls the body, and the countdown text is refreshed every frame.
	/// </summary>
	private void Update() {
		if (Input.GetMouseButtonDown(0))
		{
			lastMouseInput = Input.mousePosition;
		} else if (Input.GetMouseButton(0))
		{
			Vector3 mousePos = Input.mousePosition;
			// Moving the pointer 50 pixels upward gives (last − current) = -50, so the offset
			// changes by -1. The clamp keeps it between -4 and 0.
			pageScrolled += (lastMouseInput.y - mousePos.y) * 0.02f;
			if (pageScrolled > 0.0f)
			{
				pageScrolled = 0.0f;
			}
			if (pageScrolled < -4.0f)
			{
				pageScrolled = -4.0f;
			}
			lastMouseInput = mousePos;
		}

		// The body's y equals its resting y minus the offset, so it moves up by at most 4 units.
		textBody.transform.position = new Vector3(defaultPos.x, defaultPos.y - pageScrolled, defaultPos.z);

		expireNowTime += Time.deltaTime;

		// Applies only to list entries (pandaNum ≥ 0) that are owned and have the
		// "minigame_perfect" mission. The free panda at -99 is never checked here.
		if (pandaNum >= 0 && DiscoPandaGamePlatform.PandaList[pandaNum].level > 0 && DiscoPandaGamePlatform.PandaList[pandaNum].missionType == "minigame_perfect") {
			signTimeDesc.SetActiveRecursively(true);

			if (DiscoPandaGamePlatform.PandaList[pandaNum].expireTime > 0) {
				System.DateTime leftTimeSpan;
				System.DateTime origin = new System.DateTime();

				// Seconds are added to DateTime's zero value. Day − 1 therefore gives whole days,
				// which are folded into hours. Example: 90061 seconds is day 2, 01:01:01, which
				// shows as 25:01:01 followed by the fixed suffix.
				leftTimeSpan = origin.AddSeconds(DiscoPandaGamePlatform.PandaList[pandaNum].expireTime);
				textTimeDesc.text = string.Format("{0:#00}:{1:00}:{2:00} 남음", (leftTimeSpan.Day - 1) * 24 + leftTimeSpan.Hour, leftTimeSpan.Minute, leftTimeSpan.Second);
			} else {
				// With no time left, a fixed prompt replaces the countdown.
				textTimeDesc.text = "도전하세요!!";
			}
				
			
		}
	}

}
