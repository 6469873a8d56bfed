/// <summary>
/// Parameterless delegate type with no return value, used as a plain notification callback.
/// </summary>
public delegate void PerfectPopCallback();
