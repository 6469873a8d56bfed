/*
 * Plays the PvP fever cutscene. Five copies of the user's active panda are placed on a stage. Show
 * runs a coroutine that pauses the fever gauge and the stage manager, slides in a backdrop and
 * titles, and drops the stage and pandas with a bounce. The pandas then dance while the titles
 * pulse, everything lifts away and play resumes. Start, Disappear and Off all leave the stage,
 * backdrop, titles and pandas in the same rest state, so a later Show begins from there.
 * SetPlayerData must run before Show for any pandas to appear, and each further call adds five
 * more.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvPFeverEffect : MonoBehaviour
{
	#region Public
	
	// whose fever?
	public bool IsUsers; 
#endregion
	#region Inspector
	[SerializeField] private PVPFeverBack _back;
	/// <summary>
	/// Overlay whose collider and renderer are on only from AppearBackground until Disappear or Off
	/// finishes.
	/// </summary>
	[SerializeField] private GameObject _alpha;
	[SerializeField] private Transform _stage;
	[SerializeField] private Transform _text;
	[SerializeField] private Transform _textReady;
	/// <summary>
	/// Sampled for the stage tilt in AppearPanda and the title pulse in DanceTime.
	/// </summary>
	[SerializeField] private AnimationCurve _sin;
	// effects
	[SerializeField] private Renderer _userSpotlight;
	[SerializeField] private Renderer _enemySpotlight;
	#endregion
	
	#region Privates
	
	/// <summary>
	/// Authored scales, captured in Start before the titles are zeroed and restored after each
	/// tween.
	/// </summary>
	private Vector3 _textScale;
	private Vector3 _pictureScale;
	private Vector3 _textReadyScale;	
	private List<PvPPanda>		_userPanda 			= new List<PvPPanda>();
	/// <summary>
	/// Rest height for the stage and pandas while the cutscene is idle.
	/// </summary>
	private readonly float _kYPos = 12.0f;
	/// <summary>
	/// Rest x of the backdrop; it tweens between here and 0.
	/// </summary>
	private readonly float _kXPos = -14.0f;
	private readonly float _kYPandaDest = -1.5f;
	private readonly float _kYStageDest = -1.0f;
#endregion
	#region Functions

	private void Start()
	{
		_alpha.collider.enabled 		= false;
		_alpha.renderer.enabled 		= false;
		_textScale						= _text.localScale;
		_textReadyScale 				= _textReady.localScale;
		// Titles start at zero scale and stay invisible until AppearBackground; their authored
		// scales must be saved first on the two lines above.
		_text.localScale				= Vector3.zero;
		_textReady.localScale			= Vector3.zero;		
		_stage.localPosition 			= new Vector3(_stage.localPosition.x, _kYPos, _stage.localPosition.z);
		_back.Pos 						= new Vector3(_kXPos, _back.Pos.y, _back.Pos.z);
	}

	public void SetPlayerData()
	{	
		// Lays out a row: i=0,1 go to x=-5,-3, i=2 is the centre at x=0 and 1.3 scale, and i=3,4
		// skip one slot to x=-5+4*2=3 and -5+5*2=5.
		for(int i=0; i<5; ++i)
		{
			// int.Parse throws if ActivatedPandaId is not an integer string.
			PvPPanda temp				= PandaChecker.InstantiatePvPPanda(int.Parse(PvPMgrOwner.User.ActivatedPandaId));
			temp.Parent 				= transform;
			temp.Rotation 			= new Vector3(0,180,0);
			if (i == 2)
			{
				temp.Scale 				= Vector3.one * 1.3f;
				temp.Position 			= new Vector3(0, _kYPos, -4);
			}
			else if (i < 2)
			{
				temp.Position 			= new Vector3(-5 + i * 2, _kYPos, -4);
			}
			else
			{
				temp.Position 			= new Vector3(-5 + (i + 1) * 2, _kYPos, -4);
			}
			temp.SetDefualt("Force1");
			temp.SetVisibility(false);		
			_userPanda.Add(temp);
		}
	}	
	
	public void Off()
	{	
		// Cancels Co_Effect together with whichever phase it is waiting on. The rest of this
		// method forces the rest state regardless of where that phase stopped.
		StopAllCoroutines();
		OffPandaEffect(true);
		OffPandaEffect(false);			
		_back.Pos							= new Vector3(_kXPos, _back.Pos.y, _back.Pos.z);
		_text.localScale					= Vector3.zero;
		_textReady.localScale				= Vector3.zero;
		_stage.localPosition 				= new Vector3(_stage.localPosition.x, _kYPos, _stage.localPosition.z);
		foreach(PvPPanda i in _userPanda)
		{
			i.Position 						= new Vector3(i.Position.x, _kYPos, i.Position.z);
			i.SetVisibility(false);	
			i.StopAnim();
		}
		_alpha.collider.enabled 			= false;
		_alpha.renderer.enabled				= false;
		_back.Off();		
	}
		
	public void Show()
	{	
		StartCoroutine(Co_Effect());
	}
	
	private IEnumerator Co_Effect()
	{
		// Does nothing once the match effect state is End or Result, so nothing is paused.
		if(PvPMgrOwner.EPvPEffect == EPVP_CURRENT_EFFECT.End || PvPMgrOwner.EPvPEffect == EPVP_CURRENT_EFFECT.Result)
			yield break;	
		
		FeverGage.GetInstance().StopFeverGage();
		PvPStageManager.Inst.Pause();
		OnSideFever(true);
		// Each phase is awaited, so the phases run strictly one after another.
		yield return StartCoroutine(AppearBackground());
		yield return StartCoroutine(AppearPanda());
		yield return StartCoroutine(DanceTime());
		yield return StartCoroutine(Disappear());
		FeverGage.GetInstance().ResumeFeverGage();
		PvPStageManager.Inst.Resume();
		OnPandaEffect(true);
	}	
	
	private IEnumerator AppearBackground()
	{		
		_alpha.collider.enabled 			= true;
		_alpha.renderer.enabled 			= true;
		
		_back.On();
		float time 							= 0;
		float start							= _back.Pos.x;
		
		while(time < 1.0f)
		{
			// Time advances at 3x smoothDeltaTime, so the tween lasts about a third of a second.
			// The titles go from 15 wide and 0 tall toward their authored scale.
			_back.Pos						= new Vector3(Calculate.Inst.easeOutElastic(start, 0, time), _back.Pos.y, _back.Pos.z);
			_text.localScale				= new Vector3(	Calculate.Inst.easeOutElastic(15.0f, _textScale.x, time),
				Calculate.Inst.easeOutElastic(0, _textScale.y, time),
				_textScale.z);
			_textReady.localScale			= new Vector3(	Calculate.Inst.easeOutElastic(15.0f, _textReadyScale.x, time),
				Calculate.Inst.easeOutElastic(0, _textReadyScale.y, time),
				_textReadyScale.z);
			time 							+= Time.smoothDeltaTime * 3;
			yield return null;
		}
		// Snaps to the final values, because the loop exits with time at or past 1 rather than
		// exactly 1.
		_back.Pos						= new Vector3(0, _back.Pos.y, _back.Pos.z);
		_text.localScale					= _textScale;
		_textReady.localScale				= _textReadyScale;
	}
	
	private IEnumerator AppearPanda()
	{			
		float time 							= 0;
		float start 						= 10.0f;
		float pandaStart					= 10.0f;	
		foreach(PvPPanda i in _userPanda)
		{
			i.SetVisibility(true);
			i.Play("Force1", WrapMode.Loop);
		}
		while(time < 1.0f)
		{
			// The tilt runs only in the second half. (time-0.5)/0.5 maps 0.5..1 onto 0..1 of the
			// curve, scaled to up to 10 degrees about z.
			if (time > 0.5f)
			{
				 _stage.eulerAngles			 = 10.0f * Vector3.forward * _sin.Evaluate((time - 0.5f) / 0.5f);
			}
			_stage.localPosition 		= new Vector3(_stage.localPosition.x, Calculate.Inst.easeOutBounce(_kYPos, _kYStageDest, time), _stage.localPosition.z);
			for(int i=0; i<_userPanda.Count; ++i)
			{
				PvPPanda temp			= _userPanda[i];
				// The centre panda lands higher, at -0.7, than the others at _kYPandaDest.
				if (i == 2)
				{
					temp.Position		= new Vector3(temp.Position.x, Calculate.Inst.easeOutBounce(pandaStart, -0.7f, time), temp.Position.z);
				}
				else
				{
					temp.Position		= new Vector3(temp.Position.x, Calculate.Inst.easeOutBounce(pandaStart, _kYPandaDest, time), temp.Position.z);
				}
			}
			time 						+= Time.smoothDeltaTime * 2;
			yield return null;
		}
		_stage.eulerAngles				 = Vector3.zero;
		_stage.localPosition 			= new Vector3(_stage.localPosition.x, _kYStageDest, _stage.localPosition.z);	
		for(int i=0; i<_userPanda.Count; ++i)
		{
			PvPPanda temp				= _userPanda[i];
			temp.Position				= new Vector3(temp.Position.x, _kYPandaDest, temp.Position.z);				
		}
	}
	
	private IEnumerator DanceTime()
	{
		for(int i=0; i<_userPanda.Count; ++i)
		{
			// Queued behind Force1 rather than cutting it off.
			_userPanda[i].PlayQueued("Fever1", WrapMode.Loop);
		}
		float time 							= 0;
		// This lasts about 1.33 s at 1.5x speed. Width and height sample the curve half a unit
		// apart, so they pulse out of step, each by the curve value times a tenth of the authored
		// size.
		while(time < 2.0f)
		{
			_text.localScale				= new Vector3(	_textScale.x + _sin.Evaluate(time * 2) * _textScale.x / 10,
				_textScale.y + _sin.Evaluate(time * 2 + 0.5f) * _textScale.y / 10,
				_textScale.z);
			_textReady.localScale			= new Vector3(	_textReadyScale.x + _sin.Evaluate(time * 2) * _textReadyScale.x / 10,
				_textReadyScale.y + _sin.Evaluate(time * 2 + 0.5f) * _textReadyScale.y / 10,
				_textReadyScale.z);				
			time 							+= Time.smoothDeltaTime * 1.5f;
			yield return null;
		}
		_text.localScale					= _textScale;
		_textReady.localScale				= _textReadyScale;
	}
	
	private IEnumerator Disappear()
	{		
		float time 							= 0;
		while(time < 1.0f)
		{
			// back scroll
			_back.Pos						= new Vector3(Calculate.Inst.easeInBounce(0, _kXPos, time), _back.Pos.y, _back.Pos.z);
			// text's y equals 0
			_text.localScale				= new Vector3(	Calculate.Inst.easeInBounce(_textScale.x, 15, time),
				Calculate.Inst.easeInBounce(_textScale.y, 0, time),
				_textScale.z);
			_textReady.localScale			= new Vector3(	Calculate.Inst.easeInBounce(_textReadyScale.x, 15, time),
				Calculate.Inst.easeInBounce(_textReadyScale.y, 0, time),
				_textReadyScale.z);					
			// stage up
			_stage.localPosition			= new Vector3(_stage.localPosition.x, Calculate.Inst.easeInExpo(_kYStageDest, 12, time), _stage.localPosition.z);
			for(int i=0; i<_userPanda.Count; ++i)
			{
				PvPPanda temp				= _userPanda[i];
				temp.Position				= new Vector3(temp.Position.x, Calculate.Inst.easeInExpo(_kYPandaDest, 10, time), temp.Position.z);				
			}
			time							+= Time.smoothDeltaTime * 3;
			yield return null;
		}
		// Restores the same rest state that Start and Off produce.
		_back.Pos							= new Vector3(_kXPos, _back.Pos.y, _back.Pos.z);
		_text.localScale					= Vector3.zero;
		_textReady.localScale				= Vector3.zero;
		_stage.localPosition 				= new Vector3(_stage.localPosition.x, _kYPos, _stage.localPosition.z);
		for(int i=0; i<_userPanda.Count; ++i)
		{
			PvPPanda temp					= _userPanda[i];
			temp.Position					= new Vector3(temp.Position.x, _kYPos, temp.Position.z);
			temp.SetVisibility(false);	
			temp.StopAnim();				
		}
		_alpha.collider.enabled 			= false;
		_alpha.renderer.enabled 			= false;		
		_back.Off();	
	}
	
	#region effects
	
    /// <summary>
    /// Turns off Power and turns on SideFever for the owner side when isUser is true, otherwise for
    /// the proxy side.
    /// </summary>
    public void OnSideFever(bool isUser)
    {
        if (isUser)
        {
            PvPMgrOwner.Power.Enable 				= false;
            PvPMgrOwner.SideFever.Enable 			= true;
        }
        else 
        {
            PvPMgrProxy.Power.Enable 				= false;
            PvPMgrProxy.SideFever.Enable 			= true;
        }
    }
	
    /// <summary>
    /// Runs after the cutscene and switches on the spotlight. It restarts the side's panda on a
    /// looping Provoke1.
    /// </summary>
    public void OnPandaEffect(bool isUser)
    {
        if (isUser)
        {
			PvPMgrOwner.AttackEffect.Spotlight(true);
            PvPMgrOwner.Panda.StopAnim();
            PvPMgrOwner.Panda.Play("Provoke1", WrapMode.Loop);
        }    
        else
        {
			PvPMgrProxy.AttackEffect.Spotlight(true);
            PvPMgrProxy.Panda.StopAnim();
            PvPMgrProxy.Panda.Play("Provoke1", WrapMode.Loop);
        }
    }
	
    /// <summary>
    /// Off calls this for both sides, clearing the spotlight and the fever dance on each.
    /// </summary>
    public void OffPandaEffect(bool isUser)
    {
        if (isUser)
        {
			PvPMgrOwner.AttackEffect.Spotlight(false);			            
			PvPMgrOwner.Panda.OffFeverDance();
        }    
        else
        {
			PvPMgrProxy.AttackEffect.Spotlight(false);
			PvPMgrProxy.Panda.OffFeverDance();
        }
    }	
	#endregion
	#endregion
}
