using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvPServerData
{
	/// <summary>
	/// Creator .
	/// </summary>
	public List<WeakReference> Creators = new List<WeakReference>();
	
	/// <summary>
	/// The status.
	/// </summary>
	public EAI_STATUS Status;
	
	/// <summary>
	/// Whether this instance is finished.
	/// </summary>
	public bool Finished;
	
	/// <summary>
	/// Whether this instance is started.
	/// </summary>
	public bool Started;
	
	/// <summary>
	/// The players.
	/// </summary>
	public List<string> Players = new List<string>();
	
	/// <summary>
	/// The HP.
	/// </summary>
	public Dictionary<string, float> HP = new Dictionary<string, float>();
	
	/// <summary>
	/// The power.
	/// </summary>
	public Dictionary<string, float> Power = new Dictionary<string, float>();
	
	/// <summary>
	/// The fever.
	/// </summary>
	public Dictionary<string, float> Fever = new Dictionary<string, float>();
	
	/// <summary>
	/// The ready to play.
	/// </summary>
	public Dictionary<string, bool> ReadyToPlay = new Dictionary<string, bool>();
	
	/// <summary>
	/// The consumed items.
	/// </summary>
	public Dictionary<string, List<int> > ConsumedItems = new Dictionary<string, List<int>>();

    /// <summary>
    /// The attack damage.
    /// </summary>
    public Dictionary<string, float> AttackDamage = new Dictionary<string, float>();


    /// <summary>
    /// The fever damage.
    /// </summary>
    public Dictionary<string, float> FeverDamage = new Dictionary<string, float>();


    /// <summary>
    /// The max health.
    /// </summary>
    public Dictionary<string, float> MaxHealth = new Dictionary<string, float>();
	
	/// <summary>
	/// Gets the enemy ad.
	/// </summary>
	/// <returns>The enemy ad.</returns>
	/// <param name="id">Identifier.</param>
	public float GetEnemyAD(string id)
	{
		foreach( string key in Players )
		{
			if( key != id )
			{
				if( AttackDamage.ContainsKey( key ) == true )
					return AttackDamage[ key ];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Gets the enemy fd.
	/// </summary>
	/// <returns>The enemy fd.</returns>
	/// <param name="id">Identifier.</param>
	public float GetEnemyFD(string id)
	{
		foreach( string key in Players )
		{
			if( key != id )
			{
				if( FeverDamage.ContainsKey( key ) == true )
					return FeverDamage[ key ];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Gets the enemy max HP.
	/// </summary>
	/// <returns>The enemy max HP.</returns>
	/// <param name="id">Identifier.</param>
	public float GetEnemyMaxHP(string id)
	{
		foreach( string key in MaxHealth.Keys )
		{
			if( key != id )
			{
				if( MaxHealth.ContainsKey( key ) == true )
					return MaxHealth[ key ];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Alls the clear.
	/// </summary>
	public void AllClear()
	{
		HP.Clear();
		Power.Clear();
		Fever.Clear();
		ReadyToPlay.Clear();

        Creators.Clear();

		AttackDamage.Clear();
		FeverDamage.Clear();
		MaxHealth.Clear();

		foreach( KeyValuePair<string, List<int> > pair in ConsumedItems )
		{
			pair.Value.Clear();		
		}
		ConsumedItems.Clear();
	}

	/// <summary>
	/// Restapis the callback. 결과를 크리에이터에게 보내준다.
	/// </summary>
	/// <param name="returnData">Return data.</param>
	public void RestAPICallback ( Hashtable returnData )
	{
		returnData.Remove( "protocol" );

		foreach( WeakReference creator in Creators )
		{
			PvPMgrBaseServer comp = creator.Target as PvPMgrBaseServer;
			if( comp != null )
			{
                comp.SendRPCWithArg("ReceiveResult", JSON.JsonEncode(returnData), uLink.RPCMode.Others);
            }
		}
	}
}
