using System.Collections.Generic;

/// <summary>
/// The PvP server's game data, one PvPServerData per session, shared by the creators of that session.
/// </summary>
public class PvPServerDataManager
{
	private static PvPServerDataManager instance = null;

	public static PvPServerDataManager Inst
	{
		get
		{
			if (instance == null) instance = new PvPServerDataManager();
			return instance;
		}
	}

	private Dictionary<int, PvPServerData> inGameDatas = new Dictionary<int, PvPServerData>();

	private PvPServerDataManager() { }

	// The data of this session; made on the first call for it.
	public PvPServerData CreateInGameData(int sessionId)
	{
		PvPServerData data;
		if (!inGameDatas.TryGetValue(sessionId, out data))
		{
			data = new PvPServerData();
			inGameDatas.Add(sessionId, data);
		}
		return data;
	}
}
