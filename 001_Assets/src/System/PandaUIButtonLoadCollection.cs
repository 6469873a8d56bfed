/*
 * Loads the collection scene focused on PetID and pushes the current scene onto windowQueue so
 * PopWindow can return to it.
 */
using UnityEngine;

public class PandaUIButtonLoadCollection : PandaUIButton
{
	public string sceneName = "ItemCollection";
	
	//컬렉션에서 보여줄 펫
	public PetServerID PetID;
	
	protected override void ButtonClicked()
	{
		GameManager.PetCollectionButtonID = PetID;
		
		GameManager.windowQueue.Add(Application.loadedLevelName);
		// Removes the first queued copy of the target scene, so going back does not reload it.
		if(GameManager.windowQueue.Contains(sceneName)) GameManager.windowQueue.Remove(sceneName);
		
		Application.LoadLevel(sceneName);
	}
}
