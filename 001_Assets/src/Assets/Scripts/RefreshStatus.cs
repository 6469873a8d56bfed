// Whether lobby data must be fetched again from the server (GameManager.homeRefreshNeeded, reviewRefreshNeeded).
public enum RefreshStatus
{
	/// <summary>
	/// Declaration order fixes the values, so Needed is 0, the default for an unset field.
	/// </summary>
	Needed,
	WaitingForResponse,
	NotNeeded
}
