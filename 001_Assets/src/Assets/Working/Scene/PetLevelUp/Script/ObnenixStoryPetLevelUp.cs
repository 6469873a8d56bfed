/*
 * Sets up a camera that renders into a 720 x 405 texture shown on rtImageTarget. It places a model
 * of the first leveled-up pet with a known id in view, at the pet's new level. The paired
 * ObnenixStoryButtonPetLevelUp reads this texture and sets DoneObnenixStory; if that flag is still
 * false on destroy, a PetLevelUp analytics event with ObnenixPost false is sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObnenixStoryPetLevelUp : MonoBehaviour {
    public RenderTexture rt;
    public GameObject rtImageTarget;
    public PetLevelClothes[] petPrefab;

    public ObnenixStoryButtonPetLevelUp ksButton;

    public bool DoneObnenixStory = false;
    void Awake() {
        rt = new RenderTexture(720, 405, 16);
        camera.targetTexture = rt;
        camera.aspect = 1.7333333f;
        rtImageTarget.renderer.material.SetTexture("_MainTex", rt);

        // Each pet with isLevelUp writes its name to the button before its id is checked. A
        // leveled pet with an unknown id is therefore skipped, but its name stays on the button
        // until a later pet overwrites it.
        foreach(PETINFO pet in DiscoPandaGamePlatform.petList) {
            if(pet.isLevelUp) {
                ksButton.petName = pet.name;
                PetLevelClothes p1 = null;
                // Ids are compared as strings: 101, 301, 401, 201, 601 and 501 map to petPrefab[0]
                // to [5], so petPrefab needs six entries in that order.
                if(pet.id == 101.ToString()) {
                    p1 = Instantiate(petPrefab[0]) as PetLevelClothes;
                }
                if(pet.id == 301.ToString()) {
                    p1 = Instantiate(petPrefab[1]) as PetLevelClothes;
                }
                if(pet.id == 401.ToString()) {
                    p1 = Instantiate(petPrefab[2]) as PetLevelClothes;
                }
                if(pet.id == 201.ToString()) {
                    p1 = Instantiate(petPrefab[3]) as PetLevelClothes;
                }
                if(pet.id == 601.ToString()) {
                    p1 = Instantiate(petPrefab[4]) as PetLevelClothes;
                }
                if(pet.id == 501.ToString()) {
                    p1 = Instantiate(petPrefab[5]) as PetLevelClothes;
                }

                // Stops at the first pet that produced a model.
                if(p1 != null) {
                    p1.transform.position = new Vector3(-18.1f, -1.2f, -5);
                    p1.petMaterial.SetFloat("_Bright", 1);
                    p1.SetLevel(pet.level);
                    break;
                }
            }
        }

        DoneObnenixStory = false;
    }

    void OnDestroy() {
        if(!DoneObnenixStory) {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            dic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            dic.Add("ObnenixPost", false.ToString());
            LCFlurry.LogFlurryWithParameters("Scene_" + "PetLevelUp", false, dic);
        }
    }
}
