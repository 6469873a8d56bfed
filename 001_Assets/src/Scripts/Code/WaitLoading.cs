// Which loading ShowIfLoadingDone waits for.
public enum WaitLoading
{
	Wait1st
}
