/// <summary>
/// A void callback type with no parameters, so it carries no data.
/// </summary>
public delegate void FBPostButtonClickedCallback();
