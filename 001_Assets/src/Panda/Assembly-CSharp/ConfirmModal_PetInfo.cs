/*
 * Fills a pet info modal for one pet. It finds the PETINFO whose id string equals the pet's
 * numeric id and swaps the icon and info materials for that pet. It then writes the title text and
 * a body text formatted with the pet's param.
 */
using System.Collections.Generic;

using UnityEngine;

public class ConfirmModal_PetInfo : ConfirmModal
{
    public GameObject petIcon;

    public GameObject petInfo;

    public Material[] petIconMats;

    public Material[] petInfoMats;

    public void SetPetInfo(PetServerID petID)
    {
		List<PETINFO> petList = DiscoPandaGamePlatform.petList;
		PETINFO pETINFO = null;
        // The loop does not break, so if several entries share the id, the last match is used.
        for (int i = 0; i < petList.Count; i++)
        {
			if (((int)petID).ToString() == petList[i].id)
            {
                pETINFO = petList[i];
            }
        }
        // These hold the text ids for the title and body. A pet not handled below leaves both at 0
        // and keeps the current materials.
        int num = 0;
        int num2 = 0;
        if (petID == PetServerID.Cat)
        {
            // Material arrays are indexed in the fixed order Cat, Chick, Chipmunk, Rabbit, Pig,
            // Turtle. Each array needs at least six entries.
            petIcon.renderer.material = petIconMats[0];
            petInfo.renderer.material = petInfoMats[0];
            num = 2061;
            num2 = 2067;
        }
        else if (petID == PetServerID.Chick)
        {
            petIcon.renderer.material = petIconMats[1];
            petInfo.renderer.material = petInfoMats[1];
            num = 2058;
            num2 = 2064;
        }
        else if (petID == PetServerID.Chipmunk)
        {
            petIcon.renderer.material = petIconMats[2];
            petInfo.renderer.material = petInfoMats[2];
            num = 2059;
            num2 = 2065;
        }
        else if (petID == PetServerID.Rabbit)
        {
            petIcon.renderer.material = petIconMats[3];
            petInfo.renderer.material = petInfoMats[3];
            num = 2060;
            num2 = 2066;
        }
        else if (petID == PetServerID.Pig)
        {
            petIcon.renderer.material = petIconMats[4];
            petInfo.renderer.material = petInfoMats[4];
            num = 2063;
            num2 = 2069;
        }
        else if (petID == PetServerID.Turtle)
        {
            petIcon.renderer.material = petIconMats[5];
            petInfo.renderer.material = petInfoMats[5];
            num = 2062;
            num2 = 2068;
        }
        textTitle.text = PandaUITextMesh.GetText(num);
        // The body text is a format string whose {0} receives the pet's param.
        textBody.text = string.Format(PandaUITextMesh.GetText(num2), pETINFO.param);
    }
}
