/*
 * In Awake, it retextures the background dancer and sets its frame count. It uses the active panda
 * info's id when that info passes the back-dancer check, or type 0 when the (0,0) check passes,
 * and otherwise leaves the defaults. It then destroys this component.
 */
using UnityEngine;

public class atlas_BackDanceSpriteChanger : MonoBehaviour {

	[SerializeField]atlas_BackDanceSprite normalBackDance;


	void Awake () {

		PANDAINFO pandaInfo = PandaChecker.GetActivePandainfo (true);

		//background
		if (pandaInfo != null && PandaChecker.IsBJBackDancer (pandaInfo)) {

			// int.Parse throws if the id is not an integer string.
			int typeNum = int.Parse (pandaInfo.id);

			normalBackDance.renderer.material.SetTexture ("_MainTex", 
			                                              PandaChecker.GetBJBackDancerTexture (typeNum));

			normalBackDance.maxFrame = PandaChecker.GetBJBackDancerFrame (typeNum);

		} else if(PandaChecker.IsBJBackDancer (0, 0)){

			normalBackDance.renderer.material.SetTexture ("_MainTex", 
			                                              PandaChecker.GetBJBackDancerTexture (0));
			
			normalBackDance.maxFrame = PandaChecker.GetBJBackDancerFrame (0);
		}
		
		Destroy (this);
	}



	void Start () {

	}
	



	void Update () {
	
	}
}
