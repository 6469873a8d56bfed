/*
 * Shows a ranking entry's pet by picking one of six material arrays by pet number and an index
 * from the pet's level. The renderer stays hidden until an in-use pet is set.
 */
using UnityEngine;

public class RankingPetSelector : MonoBehaviour
{
    public Material[] petMatsCat;
    public Material[] petMatsChick;
    public Material[] petMatsChipmunk;
    public Material[] petMatsPig;
    public Material[] petMatsRabbit;
    public Material[] petMatsTurtle;

    public void Awake()
    {
        renderer.enabled = false;
    }

    public void SetRankingPet(bool inuse, int petNum, int petLevel)
    {
        if (inuse == false)
        {
            renderer.enabled = false;
        }
        else
        {
            int globalPetLevel = ConvertOriginalPetLevelToGlobal(petLevel, (PetServerID)petNum);

            // The index is globalPetLevel - 1, capped at the array's last element; a petNum
            // outside these six keeps the current material but still enables the renderer.
            if (petNum == 401)
                renderer.material = petMatsCat[Mathf.Min(globalPetLevel - 1, petMatsCat.Length - 1)];
            else if (petNum == 101)
                renderer.material = petMatsChick[Mathf.Min(globalPetLevel - 1, petMatsChick.Length - 1)];
            else if (petNum == 201)
                renderer.material = petMatsChipmunk[Mathf.Min(globalPetLevel - 1, petMatsChipmunk.Length - 1)];
            else if (petNum == 601)
                renderer.material = petMatsPig[Mathf.Min(globalPetLevel - 1, petMatsPig.Length - 1)];
            else if (petNum == 301)
                renderer.material = petMatsRabbit[Mathf.Min(globalPetLevel - 1, petMatsRabbit.Length - 1)];
            else if (petNum == 501)
                renderer.material = petMatsTurtle[Mathf.Min(globalPetLevel - 1, petMatsTurtle.Length - 1)];

            renderer.enabled = true;
        }

    }

    /// <summary>
    /// Clamps level to 1..10, then computes ceil(level / (10 / 5)), or ceil(level / (10 / 4)) for
    /// PetServerID.Chick, and adds 1 at level 10. Example: level 3 gives ceil(1.5) = 2, and level
    /// 10 gives 5 + 1 = 6, which SetRankingPet caps to the last material. The result is at least 1,
    /// so the index never drops below 0.
    /// </summary>
    int ConvertOriginalPetLevelToGlobal(int level, PetServerID petID)
    {
        level = Mathf.Max(1, Mathf.Min(level, 10));

        int maxOriginalPetLevel = 10;
		int maxGlobalPetLevel = 5;
		if (petID == PetServerID.Chick)
		{
			maxGlobalPetLevel = 4;
		}

        int globalPetLevel = (int)Mathf.Ceil(level / ((float)maxOriginalPetLevel / (float)maxGlobalPetLevel));
        globalPetLevel = globalPetLevel + ((level >= maxOriginalPetLevel) ? 1 : 0);

        return globalPetLevel;
    }
}
