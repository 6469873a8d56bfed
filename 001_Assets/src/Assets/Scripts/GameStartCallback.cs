/// <summary>
/// A void callback type that receives the useMorePet flag and a PetServerID.
/// </summary>
public delegate void GameStartCallback(bool useMorePet, PetServerID itemID);
