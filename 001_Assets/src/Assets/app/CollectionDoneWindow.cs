/*
 * Shows a pet that has been collected. SetPet looks through DiscoPandaGamePlatform.petList for
 * entries whose id string equals petID's numeric value and sets the body from text 2201 with that
 * pet's name text. It then spawns the matching prefab, plays its sound, sets its level from the
 * list entry, and leaves it dancing under this window.
 */
using UnityEngine;

public class CollectionDoneWindow : MonoBehaviour {
	public TextMesh textTitle = null;
	public TextMesh textBody = null;
	public GameObject Image;
	
	public PetLevelClothes[] petPrefab;
	
	public void SetPet(PetServerID petID)
	{
        // The loop does not stop at the first match, so each matching entry spawns its own pet.
        foreach (PETINFO info in DiscoPandaGamePlatform.petList)
        {
            if (info.id == ((int)petID).ToString())
            {
                // A petID outside these six names leaves the body text as it was.
                if (petID == PetServerID.Chick)
                    textBody.text = string.Format(PandaUITextMesh.GetText(2201), PandaUITextMesh.GetText(2058));
                else if (petID == PetServerID.Chipmunk)
                    textBody.text = string.Format(PandaUITextMesh.GetText(2201), PandaUITextMesh.GetText(2059));
                else if (petID == PetServerID.Rabbit)
                    textBody.text = string.Format(PandaUITextMesh.GetText(2201), PandaUITextMesh.GetText(2060));
                else if (petID == PetServerID.Cat)
                    textBody.text = string.Format(PandaUITextMesh.GetText(2201), PandaUITextMesh.GetText(2061));
                else if (petID == PetServerID.Turtle)
                    textBody.text = string.Format(PandaUITextMesh.GetText(2201), PandaUITextMesh.GetText(2062));
                else if (petID == PetServerID.Pig)
                    textBody.text = string.Format(PandaUITextMesh.GetText(2201), PandaUITextMesh.GetText(2063));

                PetLevelClothes newPet = null;
                // The prefab choice reads the entry's id string, so petPrefab must hold at least
                // six entries, ordered by ids 101, 301, 401, 201, 601 and 501.
                if (info.id == 101.ToString())
                {
                    newPet = Instantiate(petPrefab[0]) as PetLevelClothes;
                    AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Activated_Type1");
                }
                else if (info.id == 301.ToString())
                {
                    newPet = Instantiate(petPrefab[1]) as PetLevelClothes;
                    AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Activated_Type3");
                }
                else if (info.id == 401.ToString())
                {
                    newPet = Instantiate(petPrefab[2]) as PetLevelClothes;
                    AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Activated_Type4");
                }
                else if (info.id == 201.ToString())
                {
                    newPet = Instantiate(petPrefab[3]) as PetLevelClothes;
                    AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Activated_Type2");
                }
                else if (info.id == 601.ToString())
                {
                    newPet = Instantiate(petPrefab[4]) as PetLevelClothes;
                    AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Activated_Type6");
                }
                else if (info.id == 501.ToString())
                {
                    newPet = Instantiate(petPrefab[5]) as PetLevelClothes;
                    AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Activated_Type5");
                }

                // An id outside those six spawns nothing.
                if (newPet != null)
                {
                    newPet.SetLevel(info.level);
                    // The position is set in world space before parenting, and Unity keeps the
                    // world position when the parent changes.
                    newPet.transform.position = new Vector3(0,1,-27);
                    newPet.animation.Play("Dance");
                    newPet.transform.parent = this.transform;
                }
            }
        }
    }
}
