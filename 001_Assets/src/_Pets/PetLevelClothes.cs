using UnityEngine;

/// <summary>
/// 펫의 레벨에 따른 옷. SetLevel 로 그 레벨의 옷만 입힙니다.
/// petMaterial 은 펫 몸의 재질 (밝기 "_Bright" 를 바꿀 때 씁니다).
/// </summary>
public class PetLevelClothes : MonoBehaviour
{
	public Material petMaterial;
	
	//레벨 1, 2, 3 ... 의 옷
	public GameObject[] clothes;
	
	public int level = 1;
	
	void Awake()
	{
		if(petMaterial == null)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			if(renderers != null && renderers.Length > 0)
				petMaterial = renderers[0].material;
		}
	}
	
	/// <summary>
	/// 레벨을 정한다. 음수는 아이템을 캐시로 쓴 표시라 크기만 본다.
	/// </summary>
	public void SetLevel(int newLevel)
	{
		level = Mathf.Max(1, Mathf.Abs(newLevel));
		
		if(clothes == null || clothes.Length == 0)
			return;
		
		int index = Mathf.Min(level, clothes.Length) - 1;
		for(int i = 0; i < clothes.Length; i++)
		{
			if(clothes[i] != null)
				clothes[i].SetActive(i == index);
		}
	}
}
