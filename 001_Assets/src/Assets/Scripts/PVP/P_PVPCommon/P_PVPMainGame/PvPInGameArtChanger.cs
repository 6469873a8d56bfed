/*
 * Switches the PvP scene look. Fever mode activates every object in feverObjects and halves the
 * background tint alpha; normal mode reverses both. The other three hooks do nothing.
 */
using UnityEngine;

public class PvPInGameArtChanger : InGameArtChanger
{
	public override void NormalMode()
	{
		foreach(GameObject i in feverObjects)
			i.SetActiveRecursively(false);
		bgBox.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
	}
	
	public override void FeverMode()
	{
		foreach(GameObject i in feverObjects)
			i.SetActiveRecursively(true);
		bgBox.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));		
	}
	
	public override void FeverPop()
	{

	}
	
	public override void Finished()
	{
		
	}
	public override void FinishingMode()
	{
		
	}		
}
