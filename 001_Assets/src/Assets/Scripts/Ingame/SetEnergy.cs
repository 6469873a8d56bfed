/*
 * Keeps a TextMesh equal to the player's current energy, set on Awake and refreshed every frame.
 */
using UnityEngine;

public class SetEnergy : MonoBehaviour
{
	public TextMesh tmesh;
	
	void Awake()
	{
		tmesh.text = LCSocialPlatform.myUserInfo.currentEnergy.ToString();
	}
	
	void Update()
	{
		tmesh.text = LCSocialPlatform.myUserInfo.currentEnergy.ToString();
	}
}
