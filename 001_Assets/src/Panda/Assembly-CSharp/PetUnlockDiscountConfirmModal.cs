/*
 * The discounted version of the pet unlock modal. It writes the name and skill, spawns a level-1
 * pet preview under m_BByongTransform, and plays one of two sale sounds. GotConfirm2 runs the
 * second callback if one is set.
 */
using UnityEngine;
public class PetUnlockDiscountConfirmModal : ConfirmModal
{
	public ModalConfirmCallback modalConfirmCallback2;

	public Transform m_BByongTransform;

	public TextMesh petNameText;

	public TextMesh ValueText;

	public MeshRenderer RenderCoin;

	public MeshRenderer RenderCash;

	public UINumberPrinter valueOriginal;

	public PetLevelClothes[] petPrefab;

	public void SetPetUnlockWindow(string petName, string petSkill, int index)
	{
		petNameText.text = petName;
		textBody.text = petSkill;
		PetLevelClothes petLevelClothes = Object.Instantiate(petPrefab[index]) as PetLevelClothes;
		petLevelClothes.SetLevel(1);
		petLevelClothes.transform.parent = m_BByongTransform;
		petLevelClothes.transform.localPosition = new Vector3(0f, 0.1f, -1f);
		// Sound is played only when an AudioPlayer instance exists.
		if ((bool)AudioPlayer.GetInstance())
		{
			// Random.Range with integers excludes the upper bound, so this yields 0 or 1 and each
			// sound plays half the time.
			int num = Random.Range(0, 2);
			if (num == 0)
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_01");
			}
			else
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_02");
			}
		}
	}

	public void GotConfirm2()
	{
		if (modalConfirmCallback2 != null)
		{
			modalConfirmCallback2();
		}
	}
}
