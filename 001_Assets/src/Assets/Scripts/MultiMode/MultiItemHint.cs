/*
 * Side panel that shows either a default picture with placeholder texts or the item set last
 * through SetHint.
 */
using UnityEngine;

public class MultiItemHint : MonoBehaviour 
{
	public GameObject defaultPanda;
	public GameObject itemImage;
	public TextMesh itemTitle;
	public TextMesh itemDescription;
	
	
	void Start () 
	{
		defaultPanda.renderer.enabled = true;
		itemImage.renderer.enabled = false;
		itemTitle.text = "아이템을 골라주세요";
		itemDescription.text = "게임 안에서 자유롭게 사용 가능합니다";
	}
	
	void Update () 
	{
	}
	
	/// <summary>
	/// Hides the default picture and shows the given material, title and description.
	/// </summary>
	public void SetHint(Material itemMat, string itemName, string itemDesc)
	{
		defaultPanda.renderer.enabled = false;
		itemImage.renderer.enabled = true;
		itemImage.renderer.material = itemMat;
		itemTitle.text = itemName;
		itemDescription.text = itemDesc;
	}
}
