/*
 * Opens the prefab on click, keeping at most one copy until that copy is destroyed.
 */
using UnityEngine;

public class PandaUIButtonOpenPrefab : PandaUIButton
{
	public GameObject prefab;
	
	private GameObject opened;
	
	protected override void ButtonClicked()
	{
		if(opened == null)
			opened = Instantiate(prefab) as GameObject;
	}
}
