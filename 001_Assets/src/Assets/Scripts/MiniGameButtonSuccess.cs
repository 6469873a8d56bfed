/*
 * On start, marks the fever-mode target panda, and the base panda looked up from the same ID, as
 * activated.
 */
using UnityEngine;

public class MiniGameButtonSuccess : MonoBehaviour
{
	void Start ()
	{
		PANDAINFO panda = PandaChecker.GetPandainfoFromID ( int.Parse( GameManager.targetPandaIDInFeverMode ) );
		PANDAINFO basePanda = PandaChecker.GetBasePandaInfoFromSkinID( int.Parse(GameManager.targetPandaIDInFeverMode) );
		
		if ( panda != null ) {
			panda.activated = true;
			basePanda.activated = true;
		}
	}
}
