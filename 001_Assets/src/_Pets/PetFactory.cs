/*
 * Spawns one pet per nonzero GameManager cash item counter when the scene awakes. For each, it
 * loads a named prefab from Resources, enables its movement component, sets the clothes level from
 * the counter's absolute value, brightens the material, parents it under petParent and shrinks it.
 * The hidden pet skips the level step. Afterwards petParent itself is scaled by the same factor
 * and moved, so every pet ends up shrunk twice. Because this runs in Awake, the GameManager
 * counters must already hold their values before this object's scene loads.
 */
using UnityEngine;

public class PetFactory : MonoBehaviour {
    /// <summary>
    /// Pets are attached here; if it is null, each pet becomes a root object and the final parent
    /// scaling and move are skipped.
    /// </summary>
    public Transform petParent;
    // Use this for initialization
    void Awake() {
        // The same factor scales each pet and then petParent, so with a parent scale of 1 a pet's
        // world x and y become 0.73 × 0.73 ≈ 0.53.
        float size = 0.73f;
        // Any nonzero value spawns the pet; the sign does not change the outcome, since -3 and 3
        // both lead to SetLevel(3).
        if (GameManager.cashItemSimpleColorUsed != 0) {
            InGamePetMovement petObject = Instantiate(Resources.Load("InGamePet_CHICK", typeof(InGamePetMovement))) as InGamePetMovement;
            // Unity runs a component's Update callbacks only while it is enabled, so the pet moves
            // only after this.
            petObject.enabled = true;

            // PetLevelClothes is fetched from the same GameObject, so clothes.transform is the
            // same Transform as petObject.transform; the paired parent and scale lines below set
            // that one Transform twice.
            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            if (GameManager.cashItemSimpleColorUsed > 0) {
                clothes.SetLevel(GameManager.cashItemSimpleColorUsed);
            }
            else {
                clothes.SetLevel(-GameManager.cashItemSimpleColorUsed);
            }

            // Sets the "_Bright" float on the material that clothes exposes.
            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            // Only x and y are scaled; z keeps the prefab's own value.
            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }
        // The rabbit repeats the chick steps, keyed on cashItemSpecialBlockUsed.
        if (GameManager.cashItemSpecialBlockUsed != 0) {
            InGamePetMovement petObject = Instantiate(Resources.Load("InGamePet_RABBIT", typeof(InGamePetMovement))) as InGamePetMovement;
            petObject.enabled = true;

            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            if (GameManager.cashItemSpecialBlockUsed > 0) {
                clothes.SetLevel(GameManager.cashItemSpecialBlockUsed);
            }
            else {
                clothes.SetLevel(-GameManager.cashItemSpecialBlockUsed);
            }

            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }
        // The cat repeats the same steps, keyed on cashItemEasyPerfectUsed.
        if (GameManager.cashItemEasyPerfectUsed != 0) {
            InGamePetMovement petObject = Instantiate(Resources.Load("InGamePet_CAT", typeof(InGamePetMovement))) as InGamePetMovement;
            petObject.enabled = true;

            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            if (GameManager.cashItemEasyPerfectUsed > 0) {
                clothes.SetLevel(GameManager.cashItemEasyPerfectUsed);
            }
            else {
                clothes.SetLevel(-GameManager.cashItemEasyPerfectUsed);
            }

            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }
        // The chipmunk repeats the same steps, keyed on cashItemEasyFeverUsed.
        if (GameManager.cashItemEasyFeverUsed != 0) {
            InGamePetMovement petObject = Instantiate(Resources.Load("InGamePet_CHIPMUNK", typeof(InGamePetMovement))) as InGamePetMovement;
            petObject.enabled = true;

            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            if (GameManager.cashItemEasyFeverUsed > 0) {
                clothes.SetLevel(GameManager.cashItemEasyFeverUsed);
            }
            else {
                clothes.SetLevel(-GameManager.cashItemEasyFeverUsed);
            }

            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }
        // The pig repeats the same steps, keyed on cashItemLongerFeverUsed.
        if (GameManager.cashItemLongerFeverUsed != 0) {
            InGamePetMovement petObject = Instantiate(Resources.Load("InGamePet_PIG", typeof(InGamePetMovement))) as InGamePetMovement;
            petObject.enabled = true;

            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            if (GameManager.cashItemLongerFeverUsed > 0) {
                clothes.SetLevel(GameManager.cashItemLongerFeverUsed);
            }
            else {
                clothes.SetLevel(-GameManager.cashItemLongerFeverUsed);
            }

            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }
        // The turtle repeats the same steps, keyed on cashItemLongerPlayUsed.
        if (GameManager.cashItemLongerPlayUsed != 0) {
            InGamePetMovement petObject = Instantiate(Resources.Load("InGamePet_TURTLE", typeof(InGamePetMovement))) as InGamePetMovement;
            petObject.enabled = true;

            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            if (GameManager.cashItemLongerPlayUsed > 0) {
                clothes.SetLevel(GameManager.cashItemLongerPlayUsed);
            }
            else {
                clothes.SetLevel(-GameManager.cashItemLongerPlayUsed);
            }

            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }

        // The hidden pet uses InGamePetMovementHidden and never calls SetLevel, so its clothes
        // keep whatever level the prefab holds.
        if (GameManager.cashItemHiddenPetUsed != 0) {
            InGamePetMovementHidden petObject = Instantiate(Resources.Load("InGamePet_Hidden", typeof(InGamePetMovementHidden))) as InGamePetMovementHidden;
            petObject.enabled = true;

            PetLevelClothes clothes = petObject.GetComponent<PetLevelClothes>();

            clothes.petMaterial.SetFloat("_Bright", 1);

            petObject.transform.parent = petParent;
            clothes.transform.parent = petParent;

            petObject.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
            clothes.transform.localScale = new Vector3(size, size, petObject.transform.localScale.z);
        }

        if (petParent != null) {
            // The scale is multiplied, not set, and it applies to z too; a parent at (1,1,1)
            // becomes (0.73,0.73,0.73).
            petParent.localScale *= size;
            // The position is set in world space to x 0 and y -1, keeping the current z.
            petParent.transform.position = new Vector3(0, -1, petParent.transform.position.z);
        }
    }
}
