/*
 * Swaps in weekendMat when the server's week-rank timestamp falls on a Monday.
 */
using System;
using UnityEngine;

public class WeekendMaterial : MonoBehaviour {
	
	public Material weekendMat;
	DateTime refreshTime;

	// Use this for initialization
	void Awake () {
		if(RestAPI.ConvertFromUnixTimestamp (DiscoPandaGamePlatform.weekRankTime).DayOfWeek == DayOfWeek.Monday)
		{
			renderer.material = weekendMat;
		}
	}
}
