/*
 * Two-state button: a click flips isOn and shows onMaterial or offMaterial. TurnOn and TurnOff set
 * the state directly, and a missing material keeps the current one.
 */
using UnityEngine;

public class PandaUIButtonToggle : PandaUIButton
{
	public Material onMaterial;
	public Material offMaterial;
	
	public bool isOn;
	
	protected override void ButtonClicked()
	{
		if(isOn)
			TurnOff();
		else
			TurnOn();
	}
	
	public void TurnOn()
	{
		isOn = true;
		if(renderer != null && onMaterial != null)
			renderer.material = onMaterial;
	}
	
	public void TurnOff()
	{
		isOn = false;
		if(renderer != null && offMaterial != null)
			renderer.material = offMaterial;
	}
}
