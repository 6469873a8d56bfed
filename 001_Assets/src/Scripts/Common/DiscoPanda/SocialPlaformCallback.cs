/// <summary>
/// Callback saying which SOCIALPROTOCOL call finished and whether it succeeded.
/// </summary>
public delegate void SocialPlaformCallback(SOCIALPROTOCOL protocol, bool isSuccess);
