/*
 * Spawns the game screen's dancing panda in Awake, trying the active panda ID, then the free buff
 * panda when one is in use, then ID 0. It turns the panda around and places it at (0, 3.7, -3),
 * and a failure on the ID 0 attempt is only logged.
 */
using UnityEngine;

/// <summary>
/// 게임화면에서 상호작용을 위한 클래스
/// </summary>
public class PandaFactory : MonoBehaviour {
	
	
	void Awake()
	{
		HeroPandaNormal hpn = null;
		
		int pandaID = PandaChecker.GetActivePandaID(true);
		hpn = PandaChecker.InstantiateDancingPandaNormal(pandaID);
		
		if(hpn == null && BuffPanda.usingFreePanda)
		{
			hpn = PandaChecker.InstantiateDancingPandaNormal(int.Parse(BuffPanda.freePanda.id));
		}
		
		if(hpn != null)
		{
			hpn.enabled = true;
			hpn.transform.localEulerAngles = new Vector3(0,180,0);
			hpn.transform.localPosition = new Vector3(0, 3.7f, -3);
		}
		else
		{
			try
			{
				hpn = PandaChecker.InstantiateDancingPandaNormal(0);
				hpn.enabled = true;
				hpn.transform.localEulerAngles = new Vector3(0,180,0);
				hpn.transform.localPosition = new Vector3(0, 3.7f, -3);
			}
			catch
			{
				Debug.Log("Panda not Setted");
			}
		}
	}
}
