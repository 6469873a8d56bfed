// Stand-in for the Facebook Unity SDK's call result (FBResult): the answer text, or an error text.
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}
