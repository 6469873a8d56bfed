/*
 * Confirm modal that only adds a TextMesh for a challenge price.
 */
using UnityEngine;

public class ConfirmModal_Challenge : ConfirmModal
{
	public TextMesh challangePriceText;
}
