/*
 * Pairs a single-play and a multiplayer mode button around the shared static
 * PandaUIButtonSkipShopStart.multiMode. The button whose multi flag matches it blinks and shows
 * its comment, while otherButton gets the opposite visibility.
 */
using UnityEngine;

public class PandaUIButtonModeSelectSingle : PandaUIButton 
{
	[SerializeField] bool multi;
	[SerializeField] Material[] buttonMats;
	[SerializeField] PopupNoticeAnim comment;
	[SerializeField] GameObject commentSub;

	public PandaUIButtonModeSelectSingle otherButton;

	float twinkleTime = 0f;
	
	protected override void Start()
	{
		base.Start();

		SetCommentVisible(PandaUIButtonSkipShopStart.multiMode == multi);
		if(otherButton != null)
		{
			otherButton.SetCommentVisible(PandaUIButtonSkipShopStart.multiMode != multi);
		}

		if(multi && LoadFrescaCam.GetInstance())
		{
			LoadFrescaCam.GetInstance().StartFresca("ModeSelection");
		}
	}
	
	protected override void Update () 
	{
		base.Update();

		if(PandaUIButtonSkipShopStart.multiMode == multi)
		{
			// Switches material every 0.125 seconds. For example, twinkleTime 0.3 gives 2, which
			// is even, so buttonMats[0] is used; buttonMats needs at least two entries.
			if((int)(twinkleTime/0.125f) % 2 == 0)
			{
				renderer.material = buttonMats[0];
			}
			else 
			{
				renderer.material = buttonMats[1];
			}
		}
		else
		{
			renderer.material = buttonMats[1];
		}
		
		twinkleTime += Time.smoothDeltaTime;
	}
	
	
	protected override void ButtonClicked()
	{
		// Sets multiMode to this button's flag, plays the matching start sound and, below, marks
		// the choice as made by the user.
		if(!multi)
		{
			PandaUIButtonSkipShopStart.multiMode = false;
			AudioPlayer.GetInstance().PlaySound(Soundlist.GameStartSingle);
		}
		else 
		{
			PandaUIButtonSkipShopStart.multiMode = true;
			AudioPlayer.GetInstance().PlaySound(Soundlist.GameStartPvP);
		}
		
		SetCommentVisible(PandaUIButtonSkipShopStart.multiMode == multi);
		if(otherButton != null)
		{
			otherButton.SetCommentVisible(PandaUIButtonSkipShopStart.multiMode != multi);
		}

		PandaUIButtonSkipShopStart.mulitModeSelectedByUser = true;
	}
	
	public void SetCommentVisible(bool isVisible)
	{
		Debug.Log (gameObject.name + " : " + isVisible);

		if(comment != null)
		{
			comment.renderer.enabled = isVisible;
			comment.StartAgain();
		}
		if(commentSub != null)
		{
			commentSub.SetActiveRecursively(isVisible);
			commentSub.active = isVisible;
		}

		// Restarting the blink clock makes a newly selected button begin its blink on
		// buttonMats[0].
		twinkleTime = 0f;
	}
}
