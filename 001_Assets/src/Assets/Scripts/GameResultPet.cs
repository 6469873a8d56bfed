/*
 * Animates a pet's experience bar on the result screen. A ResultExp overload records the current
 * scale and starts a coroutine that sets the red bar to the target at once. It then optionally
 * grows the object to double size, fills the main bar from start toward end in per-frame steps,
 * and shrinks back. The pet overload chains one coroutine per gained level and recomputes the bar
 * fractions from the pet's level table. Only when sizeUp is true do both overloads set
 * PandaUIButtonGotchaDone.gotchaAnimDone, after the final pass.
 */
using UnityEngine;
using System.Collections;
using IXNEBEX;

public class GameResultPet : MonoBehaviour
{
	public TextMesh	level;
	public GameObject levelBar;
	public GameObject levelBarRed;
	public TextMesh	wordBalloon;

	public Material[]	levelBarMats;
	
	/// <summary>
	/// Captured when ResultExp is called and reused as the base scale for every chained level-up
	/// pass.
	/// </summary>
	private Vector3	defaultScale;
	/// <summary>
	/// Current scale multiplier, raised from 1 to 2 and brought back down.
	/// </summary>
	private float	anim = 1f;

	public void ResultExp( PETINFO pet, int prevLevel, int currentLevel, float start, float end, bool sizeUp=false, float speed=2f )
	{
		// anim is reset here because the grow loop runs only while anim is below 2.
		anim = 1f;
		defaultScale = transform.localScale;
		StartCoroutine( Co_ResultExp(pet, prevLevel, currentLevel, start, end, sizeUp, speed) );
	}
	
	public void ResultExp( float start, float end, bool sizeUp=false, float speed=2f )
	{
		anim = 1f;
		defaultScale = transform.localScale;
		StartCoroutine( Co_ResultExp(start, end, sizeUp, speed) );
	}
	
	public void ResultExp()
	{
	}
	
	/// <summary>
	/// Sets only the red bar, at once and with no animation.
	/// </summary>
	public void ResultExpGreen( float end )
	{
		if ( levelBarRed ) {
			levelBarRed.renderer.material.SetFloat("_Energy", end);
		}
	}
	
	private IEnumerator Co_ResultExp( PETINFO pet, int prevLevel, int currentLevel, float start, float end, bool sizeUp, float speed )
	{
		// The fill loop's target is capped at 1 so it still stops when end is past full, while the
		// bar is finally set to the uncapped end.
		float	endTime = end;
		if ( endTime >= 1f ) {
			endTime = 1f;
		}
		
		if ( levelBarRed ) {
			levelBarRed.renderer.material.SetFloat("_Energy", end);
		}


		if ( sizeUp )
		{	
			while(anim <2f)
			{
				// The step scales with targetFrameRate, not elapsed time: at 60 it adds 0.06 a
				// frame, so the grow takes about 17 frames.
				anim += 0.001f*Application.targetFrameRate;
				transform.localScale = defaultScale * anim;
				yield return null;
			}
			transform.localScale = defaultScale*2;
			AudioPlayer.GetInstance().PlaySoundFile("Gatcha_ExpRise");
		}
		
		while ( start < endTime )
		{
			// At targetFrameRate 60 and speed 2, each frame adds 0.012, so filling from 0 to 1
			// takes about 84 frames.
			start += 0.0001f*Application.targetFrameRate*speed;
			levelBar.renderer.material.SetFloat("_Energy", start);
			yield return null;
		}
		levelBar.renderer.material.SetFloat("_Energy", end);

		if ( sizeUp )
		{
			AudioPlayer.GetInstance().PlaySoundFile("Gatcha_ExpRiseFinished");
			while(anim > 1f)
			{
				anim -= 0.001f*Application.targetFrameRate;
				transform.localScale = defaultScale * anim;
				yield return null;
			}
			transform.localScale = defaultScale;
			
			// Each level-up moves prevLevel up by one and starts a fresh coroutine for the next
			// level; this coroutine then runs to its end.
			if ( currentLevel > prevLevel )
			{
				prevLevel++;
				
				PetMoreInfo		petLevelInfo = PetManager.GetPetMoreInfo( pet.id );
				int				minExp = petLevelInfo[prevLevel].expMin;
				int				maxExp = petLevelInfo[prevLevel].expMax;
				// Fractions within the new level: expMin 100, expMax 200, exp 120 and a
				// gambleResult amount of 50 give before 0.2 and after 0.7.
				float			before = (float)(pet.exp - minExp) / (float)(maxExp - minExp);
				float			after = (float)(pet.exp + DiscoPandaGamePlatform.gambleResult.amount - minExp) / (float)(maxExp - minExp);
				
				level.text = "LV " + prevLevel.ToString();
				
				StartCoroutine( Co_ResultExp(pet, prevLevel, currentLevel, before, after, sizeUp, speed) );
			} else {
				// The one-second pause comes after the last level's shrink and before the done
				// flag is set.
				yield return new WaitForSeconds(1f);
				// - １プレイおわると消えるけどいいでしょう
				PandaUIButtonGotchaDone.gotchaAnimDone = true;
			}
			
		}
		yield return null;
	}
	
	private IEnumerator Co_ResultExp( float start, float end, bool sizeUp, float speed )
	{
		float	endTime = end;
		if ( endTime >= 1f ) {
			endTime = 1f;
		}
		
		if ( levelBarRed ) {
			levelBarRed.renderer.material.SetFloat("_Energy", end);
		}
		
		
		if ( sizeUp )
		{	
			while(anim <2f)
			{
				anim += 0.001f*Application.targetFrameRate;
				transform.localScale = defaultScale * anim;
				yield return null;
			}
			transform.localScale = defaultScale*2;
			AudioPlayer.GetInstance().PlaySoundFile("Gatcha_ExpRise");
		}
		
		while ( start < endTime )
		{
			start += 0.0001f*Application.targetFrameRate*speed;
			levelBar.renderer.material.SetFloat("_Energy", start);
			yield return null;
		}
		levelBar.renderer.material.SetFloat("_Energy", end);
		
		if ( sizeUp )
		{
			AudioPlayer.GetInstance().PlaySoundFile("Gatcha_ExpRiseFinished");
			while(anim > 1f)
			{
				anim -= 0.001f*Application.targetFrameRate;
				transform.localScale = defaultScale * anim;
				yield return null;
			}
			transform.localScale = defaultScale;
			yield return new WaitForSeconds(1f);
			// - １プレイおわると消えるけどいいでしょう
			PandaUIButtonGotchaDone.gotchaAnimDone = true;
		}
		yield return null;
	}
}
