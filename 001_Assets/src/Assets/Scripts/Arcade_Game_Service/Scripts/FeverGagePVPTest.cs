/*
 * Implements a fever gauge for a PvP test scene. It registers itself as the shared gauge instance,
 * drains only while fever mode is on, and turns a second full gauge into 10 HP on HPGagePVPTest.
 * Update keeps the base class's sum check, back-dancer display and shader "_Energy" value. Popped
 * is declared with new, so it only runs when called through a FeverGagePVPTest reference.
 */
using UnityEngine;

public class FeverGagePVPTest : FeverGage {
	bool isFeverGageMax;
	
	FeverGagePVPTest() : base() {
		FeverGage.instance = this;
	}
	
	void Update() {
		// for security
		if(fevers + _fevers2 > 332.0f || fevers + _fevers2 < 328.0f)
		{
			Debug.Log("Error4 " + fevers + " " + _fevers2);
			Debug.Log("Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")");
			Application.Quit();
		}
		
		// update stuff
		if(status == FeverStatus.Stopped)
		{
			;
		}
		else if(status != FeverStatus.Finishing)
		{
			// Drain is skipped in the Finishing state as well as Stopped, and no drain happens
			// outside fever mode.
			if(feverMode)
			{			
				if(GameManager.FeverType == 0){ //fever
					AddFever(-Time.deltaTime * DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed * gageDecreaseMult);
				}else if(GameManager.FeverType == 1){ //rush
					AddFever(-Time.deltaTime * 12f);
				}
			}
		}
		
		// check if the fever (thus play) should end
		if(fevers < 0.0f)
		{
			fevers = 0.0f;
			_fevers2 = 330.0f;
		}
		
		// update uvs
		int i = 0;
		// The number of dancers shown is floor(fevers * 9 / fullFever). For example, 24 of 48
		// shows 4, and the rest are hidden by the next loop.
		for(; i < (int)(fevers * 9 / FeverGage.fullFever); i++)
		{
			if(backDance.Length > i)
			{
				backDance[i].ShowPanda();
			}
		}
		for(; i < backDance.Length; i++)
		{
			backDance[i].HidePanda();
		}
		
		renderer.sharedMaterial.SetFloat("_Energy", fevers / FeverGage.fullFever);
	}
	
	public new bool Popped(int chains, bool isPerfect)
	{
		if(!feverPopping)
		{
			// set fever to full if popped over
			if(isPerfect)
				AddFever(2 * chains * DiscoPandaGamePlatform.NomalMode_PerfectGageIncreaseAmount);
			else
				AddFever(2 * chains * DiscoPandaGamePlatform.NomalMode_GageIncreaseAmount);
			
			// The first time the gauge fills, it is clamped and flagged. The next pop that reaches
			// full again empties it, clears the flag, gives the local player 10 HP and returns
			// true. Because the value stays clamped at full, any pop that adds a positive amount
			// while flagged triggers this.
			if(fevers >= fullFever && isFeverGageMax == true)
			{
				fevers = 0;
				_fevers2 = 330.0f;

				isFeverGageMax = false;
				
				HPGagePVPTest.instance.AddMyHP(10f);
				return true;
			}
			else if(fevers >= fullFever && isFeverGageMax == false)
			{
				fevers = fullFever;
				_fevers2 = 330.0f - fullFever;
				
				isFeverGageMax = true;
			}
		}
		
		return false;
	}	
}
