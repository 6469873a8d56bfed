/*
 * Each click of this button instantiates another copy of m_Prefab.
 */
using UnityEngine;

public class exitbuttoninst : PandaUIButton {
	
	public GameObject m_Prefab;	//instantiate prefabs
	
	protected override void Update(){
		base.Update();
	}
	
	protected override void ButtonClicked()
	{
		Instantiate(m_Prefab);
	}
}
