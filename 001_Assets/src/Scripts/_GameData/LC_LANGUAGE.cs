// Language of the locale texts (LocaleTextManager picks it from the system language). The number is the
// index of the language's text in LocaleTextManager.SetLocalText (the column order of LocaleTextDataIO).
public enum LC_LANGUAGE
{
	/// <summary>
	/// Keep these contiguous from 0: each value is used as an index into the per-language texts.
	/// </summary>
	ENGLISH = 0,
	FRENCH = 1,
	ITALIAN = 2,
	GERMAN = 3,
	SPANISH = 4,
	RUSSIAN = 5,
	PORTUGUESE = 6
}
