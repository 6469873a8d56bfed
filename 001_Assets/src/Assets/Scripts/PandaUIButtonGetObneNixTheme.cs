/*
 * Opens a fixed web address in the system browser once the inherited modal is confirmed.
 */
using IXNEBEX;
using UnityEngine;

public class PandaUIButtonGetObneNixTheme : PandaUIButtonOpenModal
{
	protected override void GotConfirmFromModal()
	{
		Application.OpenURL("https://game-server.example/game/kakaotheme");
	}
}
