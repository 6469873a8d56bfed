/*
 * Check box whose clicks flip selected and show checkedMaterial or uncheckedMaterial; Start
 * applies the inspector value first. A missing material leaves the current one.
 */
using UnityEngine;

public class PandaUIButtonCheckBox : PandaUIButton
{
	public Material checkedMaterial;
	public Material uncheckedMaterial;
	
	public bool selected;
	
	protected override void Start()
	{
		base.Start();
		SetMaterial();
	}
	
	protected override void ButtonClicked()
	{
		selected = !selected;
		SetMaterial();
	}
	
	void SetMaterial()
	{
		Material mat = selected ? checkedMaterial : uncheckedMaterial;
		if(renderer != null && mat != null)
			renderer.material = mat;
	}
}
