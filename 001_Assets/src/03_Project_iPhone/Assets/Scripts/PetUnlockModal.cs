/*
 * A ConfirmModal that only adds one TextMesh field, textDesc.
 */
using UnityEngine;


public class PetUnlockModal : ConfirmModal
{
	public TextMesh textDesc;
}
