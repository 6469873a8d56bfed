/// <summary>
/// Declares two parameterless, void delegate types for modal callbacks.
/// </summary>
public delegate void ModalConfirmCallback();

public delegate void ModalDestroyCallback();
