/*
 * On click, writes a badge description into textMesh. The description is built from a text whose
 * id is read from the server text table, plus a fixed line, both filled with the badge's minimum
 * and maximum score.
 */
using IXNEBEX;
using UnityEngine;

public class PandaUIButtonShowBadgeText : PandaUIButton
{
	public TextMesh textMesh;

	public int textNumber;

	protected override void ButtonClicked()
	{
		SettingTitleDataInfo titleDataInfoFromTextID = SettingManager.GetTitleDataInfoFromTextID(textNumber);
		// The server text at textNumber−1 must parse as an integer text id. The combined string
		// uses {0} for minScore and {1} for maxScore.
		string text = string.Format(PandaUITextMesh.GetText(int.Parse(PandaUITextMesh.GetServerText(textNumber - 1))) + "\n" + PandaUITextMesh.GetText(10095), titleDataInfoFromTextID.minScore, titleDataInfoFromTextID.maxScore);
		textMesh.text = text;
	}
}
