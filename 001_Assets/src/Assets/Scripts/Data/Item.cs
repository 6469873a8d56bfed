/*
 * Drives one pet entry in the item and pet store screens. Awake resolves the localized name and a
 * format string. Start fills the function text from the matching entry in
 * DiscoPandaGamePlatform.petList. Update redraws the level text, level bar, lock and gift every
 * frame from that same list. A click outside PetStore selects or deselects the pet through
 * itemStore, which receives the formatted function text, levels and price.
 */
using UnityEngine;

public class Item : PandaUIButton
{
	public TextMesh nameMesh;
    public TextMesh priceMesh;
    public TextMesh priceValueMesh;

    public TextMesh petLV;
	public tk2dTextMesh petLVText;
    public TextMesh petHiddenLVText;

    public int petLevelInt;
    public int petMaxLevelInt;
    public TextMesh unlockLevel;

    public GameObject petLVBar;
    public GameObject selectedSign;
    public GameObject selectedSignSuper;
    public GameObject New;
    public GameObject cashSign;
    public GameObject coinSign;       

	public PandaUIButtonUnlockPet lockedSign;

	/// <summary>
	/// Its ToString is put into functionString when the item is selected.
	/// </summary>
	public WELROFEN.LCInt param;
    public WELROFEN.LCInt petParam;
    /// <summary>
    /// Text IDs resolved through PandaUITextMesh in Awake; the function text becomes a format
    /// string whose first placeholder takes a parameter.
    /// </summary>
    public int nameStringID;
    public int functionStringID;
    public string functionString;
    public int price;
    public CashItemID id;
    public PetServerID serverID;
    /// <summary>
    /// Flipped by ButtonClicked, and its value picks between ItemSelected and ItemUnselected.
    /// </summary>
    public bool use;
    public int minimumLevel;
    public ItemStore itemStore;
    public PetLevelClothes petObject;
    public int serverOrder;

	public GameObject freeSign;
	public GameObject freeEXSign;
	public TextMesh freeEXSignNum;

    public Soundlist clickSound;

    public GameObject subItemLeft;
    public GameObject subItemRight;
    public GameObject subItemBottom;

    // Super Level System
    public GameObject superLevelBG;
    public bool superLevel;

    // Pet Status Text
    public TextMesh petMaxLV;
    public TextMesh petFunctionText;

    // Hidden Level
    public GameObject hiddenLock;
    public GameObject gift;
    public TextMesh notYetAcquisition;
    public GameObject checkBox;
    public Material[] checkBoxMats;
    public Material[] petLVBarMats;

    /// <summary>
    /// Created on the first refused selection and reused afterwards, so repeated refusals do not
    /// spawn more notices.
    /// </summary>
    PandaUIShotNotice shotNoti;

    void Awake()
    {
        // Resolved in Awake so both texts exist before Start formats the function text and before
        // any click passes them on.
        nameMesh.text = PandaUITextMesh.GetText(nameStringID);
        functionString = PandaUITextMesh.GetText(functionStringID);
    }

    protected override void Start()
    {
        base.Start();
        clickAnimation = false;

        // Pet Function
        if (petFunctionText != null)
        {
            foreach (PETINFO pet in DiscoPandaGamePlatform.petList)
            {
                // The pet id is a string, so it is parsed for the compare; a non-numeric id makes
                // int.Parse throw and ends Start there.
                if ((int)serverID == int.Parse(pet.id))
                {
                    petParam = (WELROFEN.LCInt)pet.param;
                    petFunctionText.text = SetPetFunctionText();
                    break;
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        if (superLevel == true)
        {
            superLevelBG.renderer.enabled = true;
        }
        else
        {
            superLevelBG.renderer.enabled = false;
        }

        if (serverID == PetServerID.Chick)
        {
            if (superLevel == true)
            {
                // Only the Chick swaps its format string at super level. Later selections format
                // with text 2206, while the function text set in Start keeps the string from
                // Awake.
                functionString = PandaUITextMesh.GetText(2206);
            }
        }

        // Acts only when the normal sign is already showing. In ItemStore it stays on with the
        // checked box material, elsewhere it is hidden, and the super sign is hidden in both
        // cases.
        if (superLevel && selectedSign.renderer.enabled)
        {
            if (Application.loadedLevelName == "ItemStore")
            {
                selectedSign.renderer.enabled = true;
                checkBox.renderer.material = checkBoxMats[0];
            }
            else
            {
                selectedSign.renderer.enabled = false;
            }
            selectedSignSuper.renderer.enabled = false;
        }

        foreach (PETINFO pet in DiscoPandaGamePlatform.petList)
        {
            if (int.Parse(pet.id) == (int)serverID)
            {
                // Stops the pet animation every frame in PetStore, so pets there stay still.
                if (Application.loadedLevelName == "PetStore" && petObject.animation.isPlaying)
                {
                    petObject.animation.Stop();
                }

                // A locked pet shows only the not-acquired label; every level text, the lock and
                // the gift are hidden.
                if (pet.isUnlocked == false)
                {
                    notYetAcquisition.renderer.enabled = true;
                    petLV.renderer.enabled = false;
                    petMaxLV.renderer.enabled = false;
                    petHiddenLVText.renderer.enabled = false;
                    if (petLVText)
                    {
                        petLVText.renderer.enabled = false;
                    }
                    hiddenLock.SetActive(false);
                    gift.SetActive(false);
                }
                else
                {
                    notYetAcquisition.renderer.enabled = false;

                    // One past maxLevel is the hidden level. With maxLevel 10, level 11 shows the
                    // hidden text and a full bar with the second material.
                    if (pet.level == pet.maxLevel + 1)
                    {
                        petHiddenLVText.renderer.enabled = true;
                        petHiddenLVText.text = "PET HIDDEN LEVEL " + (pet.maxLevel + 1);
                        // Any exception here, such as petLVBarMats holding fewer than two
                        // materials, is caught so the label updates below still run.
                        try
                        {
                            petLVBar.renderer.material = petLVBarMats[1];
                            petLVBar.renderer.material.SetFloat("_Energy", 1f);
                        }
                        catch
                        { 
                        }
                        petLV.renderer.enabled = false;
                        petMaxLV.renderer.enabled = false;

                        if (petLVText)
                        {
                            if (pet.level == pet.maxLevel + 1)
                            {
                                petLVText.text = "HIDDEN";
                            }
                            else
                            {
                                petLVText.text = "LV." + pet.level;
                            }
                        }
                    }
                    else
                    {
                        petHiddenLVText.renderer.enabled = false;
                        // Text 10022 is a format string that takes level as {0} and maxLevel as
                        // {1}.
                        petLV.text = string.Format(PandaUITextMesh.GetText(10022), pet.level, pet.maxLevel);
                        petMaxLV.text = "/ " + pet.maxLevel;
                        petLV.renderer.enabled = true;
                        petMaxLV.renderer.enabled = true;

                        try
                        {
                            petLVBar.renderer.material = petLVBarMats[0];
                            if (pet.level == pet.maxLevel)
                            {
                                petLVBar.renderer.material.SetFloat("_Energy", 1f);
                            }
                            else
                            {
                                // Fraction of the current level's experience range; the float cast
                                // keeps the division from truncating. With minExp 100, maxExp 200
                                // and exp 150, the bar gets 0.5.
                                petLVBar.renderer.material.SetFloat("_Energy", (float)(pet.exp - pet.minExp) / (pet.maxExp - pet.minExp));
                            }
                        }
                        catch
                        {
                        }

                        if (petLVText)
                        {
                            petLVText.text = "LV." + pet.level;
                        }
                    }

                    // With maxLevel 10: level 10 shows the hidden-level lock, level 11 hides both
                    // lock and gift, and levels below 10 show the gift.
                    if (pet.level == pet.maxLevel)
                    {
                        hiddenLock.SetActive(true);
                        gift.SetActive(false);
                    }
                    else if (pet.level == pet.maxLevel + 1)
                    {
                        hiddenLock.SetActive(false);
                        gift.SetActive(false);
                    }
                    else
                    {
                        hiddenLock.SetActive(false);
                        gift.SetActive(true);
                    }
                }
            }
        }
    }

    protected override void ButtonClicked()
    {
        // Pets in the PetStore scene ignore clicks.
        if (Application.loadedLevelName == "PetStore")
        {
            return;
        }

        // When the store already counts two or more selections, an unselected item is refused with
        // notice text 2122. Deselecting still works.
        if (itemStore.selectedItemNum >= 2 && use == false)
        {
            if (shotNoti == null)
            {
                shotNoti = Instantiate(itemStore.ItemShotNotice) as PandaUIShotNotice;
            }
            shotNoti.m_TextID = 2122;
            shotNoti.SetNotice();
            return;
        }

        if (use == false)
        {
            use = true;
            if (Application.loadedLevelName == "ItemStore")
            {
                selectedSign.renderer.enabled = true;
                checkBox.renderer.material = checkBoxMats[0];
            }
            else
            {
                selectedSign.renderer.enabled = false;
            }
            // The store gets the server id as a string, the function text with param filled in,
            // the shown name, the level fields, the price and the cash item id.
            itemStore.ItemSelected(((int)serverID).ToString(), string.Format(functionString, param.ToString()), nameMesh.text, petLevelInt, petMaxLevelInt, price, id);
            petObject.animation.Play("Dance");
            if (AudioPlayer.GetInstance())
            {
                AudioPlayer.GetInstance().PlaySound(clickSound);
            }            
        }
        else
        {
            use = false;

            // Deselecting any item clears thirdChoiceUsedCount on every pet in the list, not just
            // this one.
            foreach (PETINFO pet in DiscoPandaGamePlatform.petList)
            {
                if (pet.thirdChoiceUsedCount > 0)
                {
                    pet.thirdChoiceUsedCount = 0;
                }
            }

            if (Application.loadedLevelName == "ItemStore")
            {
                selectedSign.renderer.enabled = false;
                checkBox.renderer.material = checkBoxMats[1];
            }
            else
            {
                selectedSign.renderer.enabled = false;
            }
            selectedSignSuper.renderer.enabled = false;
            // Passes the same server id string and price that ItemSelected received.
            itemStore.ItemUnselected(((int)serverID).ToString(), price);
            petObject.animation.Play("Idle");
        }
    }

    private string SetPetFunctionText()
    {
        // Fills the first placeholder of functionString with petParam; a placeholder beyond {0} in
        // the text makes string.Format throw.
        return string.Format(functionString, petParam.ToString());
    }
}
