/// <summary>
/// Parameterless void callback that TimerGage stores and fires at its time thresholds.
/// </summary>
public delegate void TimeUpCallback();
