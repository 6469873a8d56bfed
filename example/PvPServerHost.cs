using System.Collections.Generic;
using UnityEngine;

// The host's PvP server (the game holds the server's objects but nothing that starts them): it opens the uLink server
// on the PvP port and, for each player who connects, makes a session of the game's own objects (PvPMgrCreator on the
// server, PvPMgrOwner and PvPMgrProxy on the clients): the player against the server's AI, or against the next player
// to connect. The AI acts through its server object's RPC entry, as a client's PvPMgrBaseClient does.
public class PvPServerHost : MonoBehaviour
{
	public const int Port = 5000;

	public static PvPServerHost Inst { get; private set; }

	// False in a second client's copy of the host: it holds the PvP prefabs, and the server is the first copy's.
	public static bool RunsServer { get; set; } = true;

	// Players who connect meet each other (the first waits for the second) instead of the server's AI.
	public bool PairPlayers { get; set; }

	// Seconds between the AI's attacks once the match runs (0: it does not attack).
	public float AiAttackEvery { get; set; }

	// The last session made: its id (unique in the process, as the sessions' data is kept), and the server object of
	// the AI its player meets.
	public static int SessionId { get; private set; }
	public PvPMgrCreator Opponent { get; private set; }

	public PvPServerData Data
	{
		get { return PvPServerDataManager.Inst.CreateInGameData(SessionId); }
	}

	private GameObject m_CreatorPrefab;
	private GameObject m_OwnerPrefab;
	private GameObject m_ProxyPrefab;
	private readonly Dictionary<int, GameObject> m_Opponents = new Dictionary<int, GameObject>();
	private float m_AiTimer;
	private uLink.NetworkPlayer? m_Waiting;

	// Starts the server once (after an engine reset, again).
	public static PvPServerHost Ensure()
	{
		if (Inst)
			return Inst;
		if (RunsServer)
			uLink.Network.InitializeServer(16, Port);
		GameObject go = new GameObject("PvPServer");
		Object.DontDestroyOnLoad(go);
		PvPServerHost host = go.AddComponent<PvPServerHost>();
		host.AiAttackEvery = 4f;
		host.m_CreatorPrefab = Host.CreatePrefab("PvPMgrCreator");
		host.m_CreatorPrefab.AddComponent<PvPMgrCreator>();
		host.m_OwnerPrefab = Host.CreatePrefab("PvPMgrOwner");
		host.m_OwnerPrefab.AddComponent<PvPMgrOwner>();
		host.m_ProxyPrefab = Host.CreatePrefab("PvPMgrProxy");
		host.m_ProxyPrefab.AddComponent<PvPMgrProxy>();
		Inst = host;
		return host;
	}

	// A player (its login data is its user id) starts a session with the opponent (or waits for one).
	private void uLink_OnPlayerConnected(uLink.NetworkPlayer player)
	{
		if (PairPlayers && m_Waiting == null)
		{
			m_Waiting = player;
			return;
		}
		SessionId++;
		bool withAI = !PairPlayers;
		uLink.NetworkPlayer other = m_Waiting ?? uLink.NetworkPlayer.server;
		m_Waiting = null;
		EMATCH_TYPE match = withAI ? EMATCH_TYPE.WithAI : EMATCH_TYPE.WithUser;

		PvPUserInfo user = UserInfo(UserId(player), player);
		PvPUserInfo rival = UserInfo(UserId(withAI ? player : other), other);
		if (withAI)
		{
			rival.Id = PVPCONST.AI_KEYWORD + "_AI";
			rival.NickName = "AI";
		}
		uLink.Network.Instantiate(player, m_ProxyPrefab, m_OwnerPrefab, m_CreatorPrefab, Vector3.zero, Quaternion.identity, 0,
			user, SessionId, EUSER_TYPE.User, match);
		GameObject opponent = uLink.Network.Instantiate(other, m_ProxyPrefab, m_OwnerPrefab, m_CreatorPrefab, Vector3.zero, Quaternion.identity, 0,
			rival, SessionId, withAI ? EUSER_TYPE.AI : EUSER_TYPE.User, match);
		Opponent = withAI ? opponent.GetComponent<PvPMgrCreator>() : null;
		if (!withAI)
			return;
		m_Opponents[player.id] = opponent;
		m_AiTimer = 0f;
		Send("PlayerReady");
	}

	private static string UserId(uLink.NetworkPlayer player)
	{
		return System.Convert.ToString(player.localData);
	}

	private void uLink_OnPlayerDisconnected(uLink.NetworkPlayer player)
	{
		if (m_Waiting == player)
			m_Waiting = null;
		uLink.Network.DestroyPlayerObjects(player);
		GameObject opponent;
		if (m_Opponents.TryGetValue(player.id, out opponent))
		{
			m_Opponents.Remove(player.id);
			if (opponent)
				Object.Destroy(opponent);
		}
	}

	// The opponent's move, sent to its server object as its client would send it.
	public void Send(string method, string arg = null)
	{
		if (!Opponent)
			return;
		if (arg == null)
			Opponent.networkView.RPC("ReceiveRPCWithMethod", uLink.RPCMode.Server, method);
		else
			Opponent.networkView.RPC("ReceiveRPCWithMethodAndArg", uLink.RPCMode.Server, method, arg);
	}

	// The AI attacks at its pace while the match runs, and waits while a fever attack is being shown.
	private void Update()
	{
		if (!Opponent || AiAttackEvery <= 0f)
			return;
		PvPServerData data = Data;
		if (!data.Started || data.Finished || data.Status == EAI_STATUS.Busy)
			return;
		m_AiTimer += Time.deltaTime;
		if (m_AiTimer < AiAttackEvery)
			return;
		m_AiTimer = 0f;
		Send("StartAttackAnim", AiAttackEvery.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// What the PvP server knows of a player: the game server's record (made if the player has not called it yet) and
	// its active panda's PvP strength.
	private static PvPUserInfo UserInfo(string userId, uLink.NetworkPlayer network)
	{
		PvPUserInfo info = new PvPUserInfo();
		info.Id = userId;
		info.NetworkInfo = network;
		GameServer.PlayerState p = Game.Server.CreatePlayer(userId);
		info.NickName = p.Nickname;
		info.ImageUrl = p.ImageUrl;
		info.ClanId = p.ClanId;
		info.Level = p.Level;
		info.Win = p.PvpWin;
		info.Lose = p.PvpLose;
		info.WiningStreak = p.PvpWinningStreak;
		info.BestStreak = p.PvpBestStreak;
		GameServer.PlayerState.Panda panda;
		if (p.Pandas.TryGetValue(p.ActivePandaId, out panda))
		{
			info.ActivatedPandaId = panda.Id;
			info.PandaLevel = panda.Level;
			GameServer.BaseData.Panda row = Game.Server.Data.FindPanda(panda.Id);
			GameServer.BaseData.PandaLevel level = row != null ? row.At(panda.Level) : null;
			if (level != null)
			{
				info.AttackDamage = level.AttackDamage;
				info.FeverDamage = level.FeverDamage;
				info.Health = level.Health;
			}
		}
		return info;
	}
}
