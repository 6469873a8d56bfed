using System;
using System.Globalization;
using IXNEBEX;

/// <summary>
/// Texts shown by the UI, looked up by text id in IXNEBEX.LocaleTextManager.
/// Local texts (the player's language) by GetText, server-set texts and values by GetServerText.
/// The value of each STORETEXT member is the id of its text.
/// </summary>
public class PandaUITextMesh
{
	private PandaUITextMesh() { }

	public static string GetText(int textID)
	{
		return LocaleTextManager.GetLocalText(textID);
	}

	public static string GetText(uint textID)
	{
		return GetText((int)textID);
	}

	public static string GetText(STORETEXT storeText)
	{
		return GetText((int)storeText);
	}

	public static string GetServerText(int textID)
	{
		return LocaleTextManager.GetServerText(textID);
	}

	public static string GetServerText(STORETEXT storeText)
	{
		return GetServerText((int)storeText);
	}

	// 1234567 -> "1,234,567"
	public static string ScoreWithComma(int score)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0:###,###,##0}", score);
	}
}
