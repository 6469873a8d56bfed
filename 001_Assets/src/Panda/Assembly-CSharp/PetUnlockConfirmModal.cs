/*
 * A pet unlock confirm modal. SetPetUnlockWindow writes the name and skill and spawns a level-1
 * preview of the chosen pet prefab under m_BByongTransform. GotConfirm2 sends an analytics event
 * and then runs the second callback.
 */
using ZalreLia.RGA;
using UnityEngine;
public class PetUnlockConfirmModal : ConfirmModal
{
	public ModalConfirmCallback modalConfirmCallback2;

	public Transform m_BByongTransform;

	public TextMesh petNameText;

	public TextMesh ValueText;

	public MeshRenderer RenderCoin;

	public MeshRenderer RenderCash;

	public TextMesh ValueText2;

	public MeshRenderer RenderCoin2;

	public MeshRenderer RenderCash2;

	public PetLevelClothes[] petPrefab;

	public void SetPetUnlockWindow(string petName, string petSkill, int index)
	{
		petNameText.text = petName;
		textBody.text = petSkill;
		PetLevelClothes petLevelClothes = Object.Instantiate(petPrefab[index]) as PetLevelClothes;
		petLevelClothes.SetLevel(1);
		petLevelClothes.transform.parent = m_BByongTransform;
		petLevelClothes.transform.localPosition = new Vector3(-0.26f, 0f, -1f);
	}

	public void GotConfirm2()
	{
		if (modalConfirmCallback2 != null)
		{
			// The event's last value is the user's coin minus the price parsed from ValueText2.
			// That text must hold a plain integer, or int.Parse throws. The event is sent before
			// the callback runs.
			RGAnalyticsManager.SendEvent("Pet_Single_Use", petNameText.text, "1", ValueText2.text, (LCSocialPlatform.myUserInfo.coin - int.Parse(ValueText2.text)).ToString());
			modalConfirmCallback2();
		}
	}
}
