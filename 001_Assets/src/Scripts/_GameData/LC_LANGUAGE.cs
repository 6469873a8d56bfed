// Language of the locale texts (LocaleTextManager picks it from the system language).
public enum LC_LANGUAGE
{
	ENGLISH,
	FRENCH,
	ITALIAN,
	GERMAN,
	SPANISH,
	RUSSIAN,
	PORTUGUESE
}
