/*
 * Base for special-pop effects. Start stores the cell, chain and options for one pop, then the
 * factory calls Update or LastDanceUpdate each frame until one returns true. The defaults return
 * true, so an effect that does not override them finishes at once.
 */
using UnityEngine;

public class SpecialPopStrategy {
	protected int startX;
	protected int startY;
	protected int poppingChain;
	protected int optionValue1;
	protected int optionValue2;

	public virtual void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		startX = startX1;
		startY = startY1;
		poppingChain = poppingChain1;
		optionValue1 = option1;
		optionValue2 = option2;
	}
	
	public virtual bool Update () 
	{
		return true;
	}

	public virtual bool LastDanceUpdate()
	{
		return true;
	}

}
