/// <summary>
/// Two callback types: one with no arguments, and one that takes an autoPop flag.
/// </summary>
public delegate void FeverStartCallback();

public delegate void FeverFinishCallback(bool autoPop);
