/*
 * Shows a pet's level-up. Awake picks the pet, ViewResult spawns its model at the old and new
 * levels and fills the name, description, reward and level texts, and Update replays the pet's
 * select sound on a timer. The pet comes from the static targetPetInfo when it is set, otherwise
 * from the first pet in DiscoPandaGamePlatform.petList with isLevelUp. Its flag is cleared so it
 * is shown once. Awake also sets where the close button leads, wires the Facebook post button and
 * logs an analytics event with the pet id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetLevelUp : MonoBehaviour {

    public PandaUIButtonLoadScene buttonClose;
    public PetLevelClothes[] petPrefab;
    public TextMesh petName;
    public TextMesh petDescription;

    public GameObject ImageCash;
    public GameObject ImageCoin;
    public TextMesh RewardNum;

    public GameObject overMaxLevelImage;

    PETINFO pet;

    public TextMesh petLevelText1;
    public TextMesh petLevelText2;

    public GameObject petLevelUpText;
    public Material[] petLevelUpTextMats;

    [SerializeField] private FBPost buttonPost;

    Soundlist m_Sound;
    string m_SoundString;

    /// <summary>
    /// Seconds between replays of the pet sound.
    /// </summary>
    public float SoundWaitTime = 2.0f;

    /// <summary>
    /// With the default SoundWaitTime of 2, the sound first plays on the second Update, once
    /// deltaTime has pushed waitTime past 2.
    /// </summary>
    private float waitTime = 2.0f;

    /// <summary>
    /// One-shot inputs set before the scene loads; Awake clears both after use.
    /// </summary>
    public static string targetSceneName = string.Empty;
    public static PETINFO targetPetInfo = null;

    void Awake() {

        // The close button keeps its inspector scene unless a new record beats higherRankScore,
        // which sends it to RankUp. A set targetSceneName wins over both and is then cleared.
        if(LCSocialPlatform.myUserInfo.newRecord &&  GameManager.myLastRankedScore > GameManager.higherRankScore) {
            buttonClose.sceneName = "RankUp";
        }

        if(!string.IsNullOrEmpty(targetSceneName)) {
            buttonClose.sceneName = targetSceneName;
            targetSceneName = string.Empty;
        }

        string petID = string.Empty;
        int i = 0;

        // An explicit pet takes priority. Otherwise only the first leveled pet in petList is
        // shown, and any others keep their flag for a later visit.
        if(targetPetInfo != null) {
            pet = targetPetInfo;
            petID = targetPetInfo.id;
            ViewResult(targetPetInfo);
            targetPetInfo.isLevelUp = false;
        }
        else {
            for(i = 0; i < DiscoPandaGamePlatform.petList.Count; i++) {
                if(DiscoPandaGamePlatform.petList[i].isLevelUp) {
                    pet = DiscoPandaGamePlatform.petList[i];
                    petID = pet.id;
                    ViewResult(pet);
                    pet.isLevelUp = false;
                    DiscoPandaGamePlatform.petList[i] = pet;
                    break;
                }
            }
        }
        GameManager.LoadingScreenOff();

        targetPetInfo = null;

        // Without a Facebook login the close button is centred at x = 0 and the post button
        // destroyed. Destroy takes effect at the end of the frame, so the callback below is still
        // assigned to it.
        if(!WELROFEN.LCFacebook.isLogin) {
            buttonClose.transform.localPosition = new Vector3(0, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z);
            Destroy(buttonPost.gameObject);
        }
        // The post text is format 13016 filled with the pet's localized name, using pet.name
        // parsed as a text id, and its level; the image name ends in the pet id.
        buttonPost.buttonClickedCallback = delegate () {
            WELROFEN.LCFacebook.Post(null, null, null, PandaUITextMesh.GetText(13015), string.Format(PandaUITextMesh.GetText(13016), PandaUITextMesh.GetText(int.Parse(pet.name)), pet.level.ToString()), PandaUITextMesh.GetText(13017), "http://cdn.example/FB_Pet_Icons_" + petID + ".png", null);
        };

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        dic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        dic.Add("PetID", petID);
        LCFlurry.LogFlurryWithParameters("Scene_" + "PetLevelUp", false, dic);

    }

    /// <summary>
    /// Spawns two copies of the pet's prefab and fills the texts for it. Ids map as in the story
    /// scene, 101, 301, 401, 201, 601 and 501 to petPrefab[0] to [5], each with its own name and
    /// description text ids and select sound. An unknown id spawns nothing and leaves the reward
    /// and level images untouched.
    /// </summary>
    void ViewResult(PETINFO pet) {
        PetLevelClothes pet1 = null;
        PetLevelClothes pet2 = null;

        if(pet.id == 101.ToString()) {
            pet1 = Instantiate(petPrefab[0]) as PetLevelClothes;
            pet2 = Instantiate(petPrefab[0]) as PetLevelClothes;
            petName.text = PandaUITextMesh.GetText(2058);
            petDescription.text = PandaUITextMesh.GetText(2064);
            m_Sound = Soundlist.PetItemSelect1;
            m_SoundString = "Game_PetItem_Select_Type1";
        }
        if(pet.id == 301.ToString()) {
            pet1 = Instantiate(petPrefab[1]) as PetLevelClothes;
            pet2 = Instantiate(petPrefab[1]) as PetLevelClothes;
            petName.text = PandaUITextMesh.GetText(2060);
            petDescription.text = PandaUITextMesh.GetText(2066);
            m_Sound = Soundlist.PetItemSelect3;
            m_SoundString = "Game_PetItem_Select_Type3";
        }
        if(pet.id == 401.ToString()) {
            pet1 = Instantiate(petPrefab[2]) as PetLevelClothes;
            pet2 = Instantiate(petPrefab[2]) as PetLevelClothes;
            petName.text = PandaUITextMesh.GetText(2061);
            petDescription.text = PandaUITextMesh.GetText(2067);
            m_Sound = Soundlist.PetItemSelect4;
            m_SoundString = "Game_PetItem_Select_Type4";
        }
        if(pet.id == 201.ToString()) {
            pet1 = Instantiate(petPrefab[3]) as PetLevelClothes;
            pet2 = Instantiate(petPrefab[3]) as PetLevelClothes;
            petName.text = PandaUITextMesh.GetText(2059);
            petDescription.text = PandaUITextMesh.GetText(2065);
            m_Sound = Soundlist.PetItemSelect2;
            m_SoundString = "Game_PetItem_Select_Type2";
        }
        if(pet.id == 601.ToString()) {
            pet1 = Instantiate(petPrefab[4]) as PetLevelClothes;
            pet2 = Instantiate(petPrefab[4]) as PetLevelClothes;
            petName.text = PandaUITextMesh.GetText(2063);
            petDescription.text = PandaUITextMesh.GetText(2069);
            m_Sound = Soundlist.PetItemSelect6;
            m_SoundString = "Game_PetItem_Select_Type6";
        }
        if(pet.id == 501.ToString()) {
            pet1 = Instantiate(petPrefab[5]) as PetLevelClothes;
            pet2 = Instantiate(petPrefab[5]) as PetLevelClothes;
            petName.text = PandaUITextMesh.GetText(2062);
            petDescription.text = PandaUITextMesh.GetText(2068);
            m_Sound = Soundlist.PetItemSelect5;
            m_SoundString = "Game_PetItem_Select_Type5";
        }

        // The description text is a format string whose {0} takes pet.param.
        petDescription.text = string.Format(petDescription.text, pet.param);

        if(pet1 != null) {
            // Cash wins for display: the coin image is destroyed and the cash amount shown, e.g.
            // "+20". Coin is used only when cash is zero or less; if both are zero or less, both
            // images stay and RewardNum is not changed.
            if(pet.rewardCash > 0) {
                Destroy(ImageCoin);
                RewardNum.text = "+" + pet.rewardCash;
            }
            else if(pet.rewardCoin > 0) {
                Destroy(ImageCash);
                RewardNum.text = "+" + pet.rewardCoin;
            }

            // An event is sent for each positive reward, so a pet with both cash and coin sends
            // two. The third argument is 3 for cash and 1 for coin, and the last is the current
            // balance.
            if(pet.rewardCash > 0) {
                ZalreLia.RGA.RGAnalyticsManager.SendEvent("Pet_Level_up", pet.level.ToString(), "3", pet.rewardCash.ToString(), LCSocialPlatform.myUserInfo.cash.ToString());
            }

            if(pet.rewardCoin > 0) {
                ZalreLia.RGA.RGAnalyticsManager.SendEvent("Pet_Level_up", pet.level.ToString(), "1", pet.rewardCoin.ToString(), LCSocialPlatform.myUserInfo.coin.ToString());
            }

            // pet1 holds the level before the change and is placed far to the side and
            // deactivated; pet2 shows the new level and dances.
            pet1.transform.position = new Vector3(-200.5f, 1, -40);
            pet1.petMaterial.SetFloat("_Bright", 1);
            pet1.gameObject.SetActive(false);
            // A preLevel of 0 is treated as unknown and the previous level taken as level - 1,
            // e.g. level 4 with preLevel 0 gives 3.
            if(pet.preLevel == 0) {
                pet1.SetLevel(pet.level - 1);
            }
            else {
                pet1.SetLevel(pet.preLevel);
            }

            pet2.transform.position = new Vector3(3.15f, 0.3f, -3);
            pet2.petMaterial.SetFloat("_Bright", 1);
            pet2.SetLevel(pet.level);
            pet2.animation.Play("Dance");

            // Level N uses petLevelUpTextMats[N - 1]; a level outside 1 to Length leaves the
            // material unchanged.
            for(int i = 0; i < petLevelUpTextMats.Length; i++) {
                if(pet.level == i + 1) {
                    petLevelUpText.renderer.material = petLevelUpTextMats[i];
                }
            }

            // Above maxLevel the over-max overlay is shown; at or below it, the overlay is hidden.
            if(pet.level > pet.maxLevel) {
                overMaxLevelImage.renderer.enabled = true;
            }
            else {
                overMaxLevelImage.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Plays m_SoundString each time the accumulated time passes SoundWaitTime, then restarts the
    /// count from 0. The sound therefore repeats about every SoundWaitTime seconds plus a frame.
    /// </summary>
    void Update() {

        if(waitTime > SoundWaitTime) {
            AudioPlayer.GetInstance().PlaySoundFile(m_SoundString);
            waitTime = 0;
        }

        waitTime += Time.deltaTime;
    }


}
