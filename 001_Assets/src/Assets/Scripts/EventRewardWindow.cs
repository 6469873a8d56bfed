/*
 * Builds an event reward popup from LCPlatform.eventReward. Awake shows an icon for each currency
 * amount that is present and writes a body line. If an item id is set, it spawns the matching
 * dancing pet and marks the item store for a refresh. While a pet is shown, Update replays that
 * pet's selection sound on a timer.
 */
using UnityEngine;

public class EventRewardWindow : MonoBehaviour {
    public TextMesh textTitle;
    public TextMesh textBody;
    public GameObject Cash;
    public GameObject Coin;
    public GameObject Exp;
    public GameObject Energy;
    public PetLevelClothes[] petPrefab;

    public bool isPet;

    /// <summary>
    /// Set only by a recognised pet item id; Update plays m_SoundString while isPet is true.
    /// </summary>
    private Soundlist m_Sound;
    private string m_SoundString;

	// Use this for initialization
	void Awake () {
        // Every icon starts hidden, and isPet starts false until an item id turns it on.
        Cash.active = false;
        Coin.active = false;
        Exp.active = false;
        Energy.active = false;
        isPet = false;

        textTitle.text = PandaUITextMesh.GetText(2117);
        // A value of -1 or below means the reward is absent. Several icons can show at once, but
        // each present amount overwrites the body text. The last one wins in the order cash, coin,
        // energy, exp, and an item overrides all of them.
        if(LCPlatform.eventReward.cash > -1) {
            Cash.active = true;
            textBody.text = string.Format( PandaUITextMesh.GetText(2118), PandaUITextMesh.GetText(3000) , LCPlatform.eventReward.cash);
        }
        if(LCPlatform.eventReward.coin > -1) {
            Coin.active = true;
            textBody.text = string.Format ( PandaUITextMesh.GetText(2118), PandaUITextMesh.GetText(3001), LCPlatform.eventReward.coin);
        }
        if(LCPlatform.eventReward.energy > -1) {
            Energy.active = true;
            textBody.text = string.Format ( PandaUITextMesh.GetText(2118), PandaUITextMesh.GetText(3002), LCPlatform.eventReward.energy );
        }
        if(LCPlatform.eventReward.exp > -1) {
            Exp.active = true;
            textBody.text = string.Format( PandaUITextMesh.GetText(2118), PandaUITextMesh.GetText(3003), LCPlatform.eventReward.exp);
        }
        if(!string.IsNullOrEmpty(LCPlatform.eventReward.itemId)) {
            string itemID = LCPlatform.eventReward.itemId;
            string petName = string.Empty;
            PetLevelClothes petObj = null;
            isPet = true;

            //푸른판다
			if(itemID == 101.ToString()) {
				petObj = Instantiate(petPrefab[0]) as PetLevelClothes;
				petName = PandaUITextMesh.GetText(2058);
                m_Sound = Soundlist.PetItemSelect1;
                m_SoundString = "Game_PetItem_Select_Type1";
			}
			//하늘판다
			if(itemID == 301.ToString()) {
				petObj = Instantiate(petPrefab[1]) as PetLevelClothes;
				petName = PandaUITextMesh.GetText(2060);
                m_Sound = Soundlist.PetItemSelect3;
                m_SoundString = "Game_PetItem_Select_Type3";
			}
			//연두판다
			if(itemID == 401.ToString()) {
				petObj = Instantiate(petPrefab[2]) as PetLevelClothes;
				petName = PandaUITextMesh.GetText(2061);
                m_Sound = Soundlist.PetItemSelect4;
                m_SoundString = "Game_PetItem_Select_Type4";
			}
			//덥수판다
			if(itemID == 201.ToString()) {
				petObj = Instantiate(petPrefab[3]) as PetLevelClothes;
				petName = PandaUITextMesh.GetText(2059);
                m_Sound = Soundlist.PetItemSelect2;
                m_SoundString = "Game_PetItem_Select_Type2";
			}
			//보라판다
			if(itemID == 601.ToString()) {
				petObj = Instantiate(petPrefab[4]) as PetLevelClothes;
				petName = PandaUITextMesh.GetText(2063);
                m_Sound = Soundlist.PetItemSelect6;
                m_SoundString = "Game_PetItem_Select_Type6";
			}
			//개나리판다
			if(itemID == 501.ToString()) {
				petObj = Instantiate(petPrefab[5]) as PetLevelClothes;
				petName = PandaUITextMesh.GetText(2062);
                m_Sound = Soundlist.PetItemSelect5;
                m_SoundString = "Game_PetItem_Select_Type5";
			}
            
            
            if(petObj != null) {
                // The world position is set before parenting, and assigning transform.parent keeps
                // that world position.
                petObj.transform.position = new Vector3(0f, 0.6296291f, -16f);
		        petObj.transform.parent = transform;
                petObj.petMaterial.SetFloat("_Bright", 1f);
                petObj.SetLevel(1);
                petObj.animation.Play("Dance");
            }

            textBody.text = string.Format(PandaUITextMesh.GetText(2119), petName);
            GameManager.itemStoreRefreshNeeded = true;
        }
        
	}

	/// <summary>
	/// Starting at 2 against a threshold of 3, the first sound plays about one second after the
	/// window appears. After that, each replay needs more than 3 seconds, since the timer resets to
	/// 0.
	/// </summary>
	float waitTime = 2.0f;
	public float SoundWaitTime = 3f;
    void Update(){
		if(isPet)
		{
			if(waitTime > SoundWaitTime){
                AudioPlayer.GetInstance().PlaySoundFile(m_SoundString);
				waitTime = 0;
			}
			waitTime += Time.deltaTime;
		}
	}

}
