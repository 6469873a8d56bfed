/*
 * A click shows an OK-only confirm modal whose body text-table entry is formatted with pandaName.
 */
using UnityEngine;

public class PandaUIButtonPandaNotSale : PandaUIButton
{
	public ConfirmModal modal;
	public string pandaName;
	
	protected override void ButtonClicked()
	{
		ConfirmModal instance = Instantiate(modal) as ConfirmModal;
		instance.NoCancelButton();
		instance.textTitle.text = PandaUITextMesh.GetText(2213);
		instance.textBody.text = string.Format(PandaUITextMesh.GetText(2228), pandaName);

	}
}
