/*
 * Reports its _index to _owner.AddInput from the click-sound hook, while ButtonClicked does
 * nothing.
 */
using UnityEngine;

public class LCSecretButton : PandaUIButton
{
	[SerializeField] private LCSecretMode _owner;
	[SerializeField] private int _index;
	protected override void ButtonClicked() { }
	protected override void PlayClickSound() { _owner.AddInput(_index); }
}
