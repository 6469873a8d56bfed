/*
 * Holds scene references to the PvP HUD pieces and hands them to the owner and proxy PvP managers.
 * Awake stores the instance in a static field and hides the grid by zeroing its alpha. Link must
 * run after both managers have their User data, since it reads health, panda id, image URLs,
 * nicknames and ratings from them. Good and Bad swap the grid material and restart one shared fade
 * coroutine by name, so overlapping calls restart the blink rather than stacking it.
 */
using UnityEngine;
using System.Collections;

public class PvPUILinker : MonoBehaviour 
{	
	[SerializeField]
	private HPGage _ownerHP;
	[SerializeField]
	private AttackGage _ownerAttak;
	[SerializeField]
	private HPGage _proxyHP;
	[SerializeField]
	private AttackGage _proxyAttak;
	[SerializeField]
	private PvPAttackEffect _attack;
	[SerializeField]
	private PvPFeverEffect _fever;
	[SerializeField]
	private PvPSideFever _userSideFever;
	[SerializeField]
	private PvPSideFever _enemySideFever;
	[SerializeField]
	private PvPAttackEffect _attack2;
	[SerializeField]
	private PvPItemAlarm _itemAlarm;
	[SerializeField]
	private PvPComment _comment;
	[SerializeField]
	private Material[] _gridMat;
	[SerializeField]
	private Renderer _grid;
	[SerializeField]
	private PvPItemSetter _itemSetter;
	[SerializeField]
	private PvPInterruptPanda _feverAttackEffect;

	private static	PvPUILinker		_inst;
	public static	PvPUILinker		Inst
	{
		get {return _inst;}
	}
	
	void Awake()
	{
		// The last instance to wake wins, and Inst returns null until some instance has woken.
		_inst 	= this;

		// Alpha 0 keeps the grid invisible until Good or Bad runs Co_Fade.
		_grid.material.SetColor( "_Color", new Color( 1f, 1f, 1f, 0f));
	}

	public void Link()
	{
		PvPMgrOwner.HP 				= _ownerHP;
		PvPMgrOwner.HP.SetMax( PvPMgrOwner.User.Health);
		PvPMgrOwner.Power 			= _ownerAttak;
		PvPMgrOwner.AttackEffect	= _attack;
		PvPMgrOwner.FeverEffect		= _fever;
		PvPMgrOwner.ItemAlarm		= _itemAlarm;
		PvPMgrOwner.SideFever		= _userSideFever;
		
		PvPMgrProxy.HP 				= _proxyHP;
		PvPMgrProxy.HP.SetMax( PvPMgrProxy.User.Health);
		PvPMgrProxy.Power 			= _proxyAttak;
		PvPMgrProxy.AttackEffect	= _attack2;
		// Both sides share one fever effect and one item alarm, while HP, power, attack effect and
		// side fever are set per side.
		PvPMgrProxy.FeverEffect		= _fever;
		PvPMgrProxy.ItemAlarm		= _itemAlarm;
		PvPMgrProxy.SideFever		= _enemySideFever;
		PvPMgrProxy.InterruptPanda	= _feverAttackEffect;
		_feverAttackEffect.SetPanda( PvPMgrProxy.User.ActivatedPandaId);
	
		_itemSetter.Set();
		
		LCSocialPlatform.LoadUserProfileImage_URL( PLATFORM.AfreecaTV, PvPMgrOwner.HP.Picture, PvPMgrOwner.User.ImageUrl, false);
		LCSocialPlatform.LoadUserProfileImage_URL( PLATFORM.AfreecaTV, PvPMgrProxy.HP.Picture, PvPMgrProxy.User.ImageUrl, false);
		
		if( !DiscoPandaGamePlatform.developMode)
		{
			PvPMgrOwner.HP.Name.text 	= PvPMgrOwner.User.NickName;
		}
		else
		{
			PvPMgrOwner.HP.Name.text	= string.Format( "{0}:{1}", PvPMgrOwner.User.NickName, PvPMgrOwner.User.Rating);
		}
		
		if( !DiscoPandaGamePlatform.developMode)
		{
			PvPMgrProxy.HP.Name.text 	= PvPMgrProxy.User.NickName;
		}
		else
		{
			// In develop mode, a proxy whose id contains the AI keyword gets an AI_ prefix, so
			// nickname Bob rated 1200 shows as AI_Bob:1200.
			if( PvPMgrProxy.User.Id.Contains( PVPCONST.AI_KEYWORD))
			{
				PvPMgrProxy.HP.Name.text	= string.Format( "AI_{0}:{1}", PvPMgrProxy.User.NickName, PvPMgrProxy.User.Rating);	
			}
			else
			{
				PvPMgrProxy.HP.Name.text	= string.Format( "{0}:{1}", PvPMgrProxy.User.NickName, PvPMgrProxy.User.Rating);	
			}
		}
	}
	
	public void Good()
	{
		// Stopping by name works because Co_Fade is started by name, and it resets a fade already
		// in progress.
		this.StopCoroutine( "Co_Fade");
		_grid.material = _gridMat[0];
		this.StartCoroutine( "Co_Fade");
	}
	public void Bad()
	{
		this.StopCoroutine( "Co_Fade");
		// Good uses index 0 and Bad uses index 1, so _gridMat needs at least two entries.
		_grid.material = _gridMat[1];
		this.StartCoroutine( "Co_Fade");
	}
	
	private IEnumerator Co_Fade()
	{
		float	time	= 0f;
		
		// time advances at four times real time, so the loop lasts about 1.5 seconds and covers
		// three 2-unit cycles.
		while( time < 6f)
		{
			// Alpha rises from 0.5 to 1 in the first half of each 2-unit cycle and falls back in
			// the second, so time 0.4 gives 0.7 and time 1.4 gives 0.8.
			if( time % 2f <= 1f)
			{
				_grid.material.SetColor( "_Color", new Color( 1f, 1f, 1f, 0.5f + time % 1f / 2));
			}
			else
			{
				_grid.material.SetColor( "_Color", new Color( 1f, 1f, 1f, 1f - time % 1f / 2));
			}
			time += Time.smoothDeltaTime * 4;
			yield return null;
		}
		
		// The fade ends hidden again, matching the state Awake sets.
		_grid.material.SetColor( "_Color", new Color( 1f, 1f, 1f, 0f));
	}
}
