/*
 * Option toggle button. Each click flips optionWindowOn. Update then moves optionShowing toward
 * 0.5 or back to 0 at real time and spins Image by optionShowing×360 degrees. It also slides four
 * child objects upward in a staggered fan. Each child is active only once optionShowing passes its
 * own threshold, and it rises 5.4 units per 0.5 of progress past that threshold. At rest the
 * Update block does nothing.
 */
using UnityEngine;

using ZalreLia;
using IXNEBEX;



public class PandaUIButtonOption : PandaUIButton {
	
	/// <summary>
	/// Seconds the open or close animation takes; optionShowing is clamped to the range 0 to this
	/// value.
	/// </summary>
	const	float				optionShowingTerm					= 0.5f;
	
	public	Transform			ButtonMessege						= null;
	public	Transform			ButtonInvite						= null;
	public	Transform			ButtonSetting						= null;
	public	Transform			ImageConnecting						= null;
	public	Transform			Image								= null;
	
	bool						optionWindowOn						= false;
	/// <summary>
	/// Animation progress in seconds; 0 means fully closed and optionShowingTerm means fully open.
	/// </summary>
	float						optionShowing						= 0.0f;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		ButtonMessege.gameObject.SetActiveRecursively(false);
		ButtonInvite.gameObject.SetActiveRecursively(false);
		ButtonSetting.gameObject.SetActiveRecursively(false);
		ImageConnecting.gameObject.SetActiveRecursively(false);
	}
	
	
	protected override void	Update()
	{
		base.Update();
		
		
		// Runs only while still opening below the term or still closing above zero, so finished
		// states skip all repositioning.
		if(optionWindowOn == true && optionShowing < optionShowingTerm
		   || optionWindowOn == false && optionShowing > 0f) {
			if(optionWindowOn == true)  {
				optionShowing += Time.deltaTime;
				if(optionShowing > optionShowingTerm) optionShowing = optionShowingTerm;
			} else {
				optionShowing -= Time.deltaTime;
				if(optionShowing < 0.0f) optionShowing = 0.0f;
			}
			// Full open at 0.5 s gives 180 degrees; closing rotates back to 0.
			Image.eulerAngles = Vector3.forward * optionShowing*360f;

			if(optionShowing > optionShowingTerm) optionShowing = optionShowingTerm;
			if(optionShowing < 0f) 				  optionShowing = 0.0f;
			
			if(optionShowing > 0f) {
				ButtonSetting.gameObject.SetActiveRecursively(true);
				// Offset grows linearly with progress; at optionShowing 0.25 the setting button
				// sits 5.4×0.25/0.5 = 2.7 units above the button.
				ButtonSetting.position = transform.position + new Vector3(0, 5.4f, 0) * optionShowing / optionShowingTerm + Vector3.forward*1f;
			} else {
				ButtonSetting.gameObject.SetActiveRecursively(false);
			}
			if(optionShowing > 1f/6f) {
				ButtonInvite.gameObject.SetActiveRecursively(true);
				// Starts 1/6 s later; at 0.25 its offset is 5.4×(0.25−1/6)/0.5 ≈ 0.9 units, while
				// the message button is still hidden.
				ButtonInvite.position = transform.position + new Vector3(0, 5.4f, 0) * (optionShowing-1f/6f) / optionShowingTerm + Vector3.forward*1f;
			} else {
				ButtonInvite.gameObject.SetActiveRecursively(false);
			}
			if(optionShowing > 1f/3f) {
				ButtonMessege.gameObject.SetActiveRecursively(true);
				ButtonMessege.position = transform.position + new Vector3(0, 5.4f, 0) * (optionShowing-1f/3f) / optionShowingTerm + Vector3.forward*1f;
			} else {
				ButtonMessege.gameObject.SetActiveRecursively(false);
			}
			if(optionShowing > 0.41666666f) {
				ImageConnecting.gameObject.SetActiveRecursively(true);
				// Last and latest item; it is pushed 2 units along z instead of 1, unlike the
				// three buttons.
				ImageConnecting.position = transform.position + new Vector3(0, 5.4f, 0) * (optionShowing-0.41666666f) / optionShowingTerm + Vector3.forward*2f;
			} else {
				ImageConnecting.gameObject.SetActiveRecursively(false);
			}
			
		}
		
	}
	
	
	
	
	
	protected override void ButtonClicked()
	{
		// Only flips the direction; Update resumes from the current progress, so a click
		// mid-animation reverses it smoothly.
		optionWindowOn = !optionWindowOn;
	}
	
	
}
