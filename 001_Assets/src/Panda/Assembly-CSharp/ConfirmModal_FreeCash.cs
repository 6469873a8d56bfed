/*
 * Confirm modal subclass that adds nothing to the base ConfirmModal.
 */
using UnityEngine;

public class ConfirmModal_FreeCash : ConfirmModal
{
}
