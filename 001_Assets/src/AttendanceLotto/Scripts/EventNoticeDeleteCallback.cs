/// <summary>
/// Parameterless delegate type with no return value, for a deletion callback.
/// </summary>
public delegate void EventNoticeDeleteCallback();
