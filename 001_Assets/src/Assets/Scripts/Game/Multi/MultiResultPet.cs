/*
 * Shows one pet's result. With no pet it hides the gauge and name and shows the no-pet text.
 * Otherwise it builds the pet model, animates the EXP gauge from before to after the gain, and
 * shows either MAX or an EXP gain label.
 */
using UnityEngine;

public class MultiResultPet : MonoBehaviour
{
    [SerializeField] TextMesh petNoText;
    [SerializeField] TextMesh petNameText;

    [SerializeField] GameResultPet petEXPGage;

    [SerializeField] MultiProxyPet petFBXMaker;


    void Start()
    {
    }

    void Update()
    {
    }

    public void SetPet(PETINFO petInfo, int addEXP)
    {
        if (petInfo == null)
        {
            petEXPGage.gameObject.SetActiveRecursively(false);
            petNameText.renderer.enabled = false;
            petNoText.renderer.enabled = true;

            return;
        }

        // When the pet levelled up, the model is built at the previous level.
        petFBXMaker.SetPet((PetServerID)int.Parse(petInfo.id), petInfo.level + (petInfo.isLevelUp ? -1 : 0), true, PetMotion.Dance);

        float maxLength = (petInfo.maxExp - petInfo.minExp);
        float currentLength = (petInfo.exp - petInfo.minExp);

        // Gauge fractions are measured within the current level's span; e.g. minExp 100, maxExp
        // 300, exp 250 and addEXP 200 give currentLength 150 and sourceExp max(0, -50) = 0, so the
        // gauge fills from 0 to 0.75.
        float sourceExp = Mathf.Max(0f, currentLength - addEXP);

        petEXPGage.level.text = "Lv." + petInfo.level.ToString();
        
        petEXPGage.ResultExp(sourceExp / maxLength, currentLength / maxLength, false, 1f);

        if (petInfo.freeUse)
        {
            petEXPGage.wordBalloon.renderer.enabled = false;
            petEXPGage.level.text = "MAX";
        }
        else
        {
            if ((!petInfo.isUnlockHiddenLevel && petInfo.level >= petInfo.maxLevel) || (petInfo.isUnlockHiddenLevel && petInfo.level >= petInfo.hiddenLevel))
            {
                petEXPGage.wordBalloon.renderer.enabled = false;
                petEXPGage.level.text = "MAX";
            }
            else
            {
                petEXPGage.wordBalloon.renderer.enabled = true;
                petEXPGage.wordBalloon.text = "EXP +" + addEXP.ToString();
            }
        }

        petNameText.renderer.enabled = true;

        try
        {
            petNameText.text = PandaUITextMesh.GetText(int.Parse(petInfo.name));
        }
        catch
        {
            petNameText.text = string.Empty;
        }

        petNoText.renderer.enabled = false;
    }
}
