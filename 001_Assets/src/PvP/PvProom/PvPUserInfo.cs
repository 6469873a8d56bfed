/*
 * Data record for one PvP player: network handle, owned pets, win record and rating, profile
 * fields, active panda and combat stats. Getters clamp levels to at least 1 and replace an empty
 * panda id with a default, so readers never see level 0 or an empty panda id.
 */
using UnityEngine;
using uLink;

public class PvPUserInfo
{
	public uLink.NetworkPlayer	NetworkInfo;
	
#region 판다,펫
	public string[]			HasPet;	
	/*********************************************
	 * 
	 * 보유하고있는 펫의 레벨
	 * HasPet이랑 짝꿍
	 * 
	 *********************************************/	
	public int[] HasPetLevel;	
	
	private string			_petId;	
	public string ActivatedPetId
	{
		get {return _petId;}
		set {_petId = value;}
	}
	
	private int				_petLevel	= 1;
	public int ActivatedPetLevel
	{ 
		// The stored value keeps whatever was set, and only the getter clamps, so 0 or a negative
		// value reads as 1.
		get {return _petLevel < 1 ? 1 : _petLevel;}
		set	{_petLevel = value;}
	}
#endregion
	
#region 랭킹, 전적
	public int				Win					{ get; set; }
	public int				Lose				{ get; set; }
	public int				Level				{ get; set; }
	public int				WiningStreak		{ get; set; }
	public int				BestStreak			{ get; set; }
	public int				Rating				{ get; set; }
#endregion
	
	public string			Id					{ get; set; }
	public string			NickName			{ get; set; }
	public string			ClanId				{ get; set; }
	public string			ImageUrl			{ get; set; }
	public string			ClanImageUrl		{ get; set; }
	private string			_pandaId	= "1000";
	public string ActivatedPandaId
	{
		// Both null and empty read as "1000", even though the field starts at that value.
		get	{return string.IsNullOrEmpty( _pandaId) ? "1000" : _pandaId;}
		set {_pandaId	= value;}
	}
	
	private int				_pandaLevel			= 1;
	public int PandaLevel
	{
		get	{return _pandaLevel < 1 ? 1 : _pandaLevel;}
		set	{_pandaLevel	= value;}
	}
	
	public float			AttackDamage		= 100;
	public float			FeverDamage			= 100;
	public float			Health				= 100; 
	/// <summary>
	/// Five item slots, all zero until filled.
	/// </summary>
	public int[]			Items				= new int[5];
}
