/*
 * In Start, it copies custom block textures for the active panda id, or for type 0, into the
 * block's slots and then destroys itself. Slots 0–4 take entries 0–4. Slots 5–9 take entries 5–9
 * when present, otherwise the matching entry from 0–4. Null entries leave a slot as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class atlas_BlockDanceChanger : MonoBehaviour {

	[SerializeField]atlas_BlockDance normalBlock;


	


	void Start () {



		PANDAINFO pandaInfo = PandaChecker.GetActivePandainfo (true);

		//block
		if (pandaInfo != null && PandaChecker.IsBJBlock (pandaInfo)) {
			
			int typeNum = int.Parse (pandaInfo.id);
			
			
			List<Texture2D> blockTexes = PandaChecker.GetBJBlockTextures (typeNum);
			
			// Indexing here needs at least five textures in the list.
			for(int i =0; i<5; i++){
				if(blockTexes[i] != null)
					normalBlock.texs[i] = blockTexes[i];
			}
			for(int i = 5; i < 10; i ++){
				
				// For example, with only five textures, slot 7 falls back to blockTexes[2].
				if(i < blockTexes.Count && blockTexes[i] != null)
					normalBlock.texs[i] = blockTexes[i];
				else if(blockTexes[i-5] != null)
					normalBlock.texs[i] = blockTexes[i-5];
			}
			
		} else if(PandaChecker.IsBJBlock (0, 0)){
			
			List<Texture2D> blockTexes = PandaChecker.GetBJBlockTextures (0);

			for(int i =0; i<5; i++){
				if(blockTexes[i] != null)
					normalBlock.texs[i] = blockTexes[i];
			}

			for(int i = 5; i < 10; i ++){
				
				if(i < blockTexes.Count && blockTexes[i] != null)
					normalBlock.texs[i] = blockTexes[i];
				else if(blockTexes[i-5] != null)
					normalBlock.texs[i] = blockTexes[i-5];
			}
		}
		
		
		
		
		// The component's job is done once the textures are assigned.
		Destroy (this);
	}

}
