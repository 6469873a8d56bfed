// Stand-in for the Disco Panda game server: an HTTP listener on 127.0.0.1 that answers the game's server paths (both the RestAPI and the IXNEBEX.Server layers) and the asset CDN from an in-memory state per player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public sealed partial class Server : IDisposable
	{
		// The host names the game reaches: the game server (dev and live) and the asset bundle CDN (test/live and dev).
		public static readonly string[] HostNames = { "api-dev.example", "api.example", "cdn.publisher.example", "disk.devserver.example" };

		private delegate object Handler(Call call);

		private sealed class Route
		{
			public Handler Handler;
			public bool NeedsPlayer;
		}

		private readonly Dictionary<string, Route> m_Routes = new Dictionary<string, Route>(StringComparer.Ordinal);
		private readonly Dictionary<string, PlayerState> m_Players = new Dictionary<string, PlayerState>(StringComparer.Ordinal);
		private readonly List<string> m_Requests = new List<string>();
		private readonly Dictionary<string, string> m_PaidPurchases = new Dictionary<string, string>(StringComparer.Ordinal);
		private readonly HashSet<string> m_CreditedPurchases = new HashSet<string>(StringComparer.Ordinal);
		private readonly object m_Lock = new object();
		private readonly Random m_Random;
		private HttpListener m_Listener;
		private Thread m_Thread;
		private TimeSpan m_TimeOffset = TimeSpan.Zero;
		private int m_NextMessageId = 1;

		public readonly BaseData Data;

		public Server()
			: this(null)
		{
		}

		// dataFolder: the game's base data sheets (Resources/DataStorage); null for the built-in set and no sheet sync.
		public Server(string dataFolder, int seed = 1)
		{
			Data = new BaseData(dataFolder);
			m_Random = new Random(seed);
			AddUserRoutes();
			AddGameRoutes();
			AddShopRoutes();
			AddPetRoutes();
			AddPandaRoutes();
			AddMessageRoutes();
			AddDataRoutes();
			AddEventRoutes();
		}

		public int Port { get; private set; }

		public bool IsRunning { get { return m_Listener != null; } }

		// The WWW_HOSTS value that points the game's host names at this server.
		public string HostsSetting
		{
			get
			{
				List<string> entries = new List<string>();
				foreach (string host in HostNames)
					entries.Add(host + "=127.0.0.1:" + Port);
				return string.Join(",", entries);
			}
		}

		// The paths received so far, in order (query left out).
		public List<string> Requests
		{
			get { lock (m_Lock) return new List<string>(m_Requests); }
		}

		// The server's clock (UTC), which AdvanceTime moves forward.
		public DateTime Now
		{
			get { lock (m_Lock) return DateTime.UtcNow + m_TimeOffset; }
		}

		public void Start()
		{
			if (m_Listener != null)
				return;
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			m_Listener = new HttpListener();
			m_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			m_Listener.Start();
			m_Thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			m_Thread.Start(m_Listener);
		}

		public void Stop()
		{
			HttpListener listener = m_Listener;
			m_Listener = null;
			if (listener == null)
				return;
			try
			{
				listener.Stop();
				listener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
			if (m_Thread != null && m_Thread != Thread.CurrentThread)
				m_Thread.Join(2000);
			m_Thread = null;
		}

		public void Dispose()
		{
			Stop();
		}

		// The state of a player the server has seen, or null.
		public PlayerState Player(string pid)
		{
			lock (m_Lock)
			{
				PlayerState p;
				return m_Players.TryGetValue(pid, out p) ? p : null;
			}
		}

		// Makes a player as if it had called the server (e.g. a friend for the social calls); returns the existing one if seen.
		public PlayerState CreatePlayer(string pid)
		{
			lock (m_Lock)
				return GetOrCreate(pid, NowUnix());
		}

		// Marks a real-money purchase (the store's orderId, purchase token, Samsung purchase id, TTP order number or iOS receipt) as paid for that product (the store's product id); it is credited once when the game sends it for that product.
		public void MarkPurchasePaid(string orderIdOrToken, string productId)
		{
			lock (m_Lock)
				m_PaidPurchases[orderIdOrToken] = productId;
		}

		// Moves the server's clock forward (energy regeneration, gift and free gamble waits).
		public void AdvanceTime(TimeSpan span)
		{
			lock (m_Lock)
				m_TimeOffset += span;
		}

		private void Add(string path, Handler handler, bool needsPlayer = true)
		{
			m_Routes[path] = new Route { Handler = handler, NeedsPlayer = needsPlayer };
		}

		private long NowUnix()
		{
			return (long)(DateTime.UtcNow + m_TimeOffset - DateTime.UnixEpoch).TotalSeconds;
		}

		private void Serve(object state)
		{
			HttpListener listener = (HttpListener)state;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					try
					{
						Write(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string form = string.Empty;
			if (request.HasEntityBody)
			{
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
					form = reader.ReadToEnd();
			}
			string path = request.Url.AbsolutePath;
			if (!path.EndsWith("/") && !IsCdnPath(path))
				path += "/";

			object answer;
			lock (m_Lock)
			{
				m_Requests.Add(path);
				Call call = new Call(path, request.Url.Query, form, NowUnix());
				answer = Dispatch(call);
			}

			if (answer == null)
				Write(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
			else if (answer is byte[] bytes)
				Write(context.Response, 200, "application/octet-stream", bytes);
			else
				Write(context.Response, 200, "application/json", JsonSerializer.SerializeToUtf8Bytes(answer));
		}

		private object Dispatch(Call call)
		{
			Route route;
			if (!m_Routes.TryGetValue(call.Path, out route))
				return IsCdnPath(call.Path) ? Bundle(call) : null;
			if (route.NeedsPlayer)
			{
				if (!IsPlayerId(call.Pid))
					return Status("failed_auth");
				call.Player = GetOrCreate(call.Pid, call.Now);
				call.Player.RegenEnergy(call.Now);
				TurnWeek(call.Player, call.Now);
			}
			return route.Handler(call);
		}

		// Weeks turn on Monday 00:00 UTC (the Unix epoch was a Thursday).
		private static long WeekOf(long unix)
		{
			return (unix + 3 * 86400) / (7 * 86400);
		}

		private static void TurnWeek(PlayerState p, long now)
		{
			long week = WeekOf(now);
			if (week == p.Week)
				return;
			p.LastWeekPoint = week == p.Week + 1 ? p.Point : 0;
			p.Point = 0;
			p.Week = week;
			p.WeekTurned = true;
			p.WeeklyGamble1 = 1;
			p.WeeklyGamble2 = 1;
		}

		// Player ids are "F_" + Facebook id or "D_" + device id; anything else is not a known player.
		private static bool IsPlayerId(string pid)
		{
			return pid != null && pid.Length > 2 && (pid.StartsWith("D_", StringComparison.Ordinal) || pid.StartsWith("F_", StringComparison.Ordinal));
		}

		private PlayerState GetOrCreate(string pid, long now)
		{
			PlayerState p;
			if (m_Players.TryGetValue(pid, out p))
				return p;
			// As the game's UserManager.CreateAccount makes a new player: level 1, full energy, no coins, cash, panda or pet.
			p = new PlayerState(pid);
			p.EnergyMax = Data.EnergyMax;
			p.Energy = Data.EnergyMax;
			p.EnergyRegenSeconds = Data.EnergyRegenSeconds;
			p.EnergyCountedAt = now;
			p.Week = WeekOf(now);
			p.Messages.Add(NewMessage("admin", "Disco Panda", string.Empty, "Welcome to Disco Panda!", "coin", 500, now, true));
			m_Players[pid] = p;
			return p;
		}

		private PlayerState.Message NewMessage(string senderType, string senderName, string friendId, string text, string giftType, int amount, long now, bool mailbox)
		{
			return new PlayerState.Message
			{
				Id = (m_NextMessageId++).ToString(), SenderType = senderType, SenderName = senderName, FriendId = friendId,
				ImageUrl = string.Empty, Text = text, GiftType = giftType, GiftAmount = amount, Time = now, Mailbox = mailbox
			};
		}

		private static void Write(HttpListenerResponse response, int code, string contentType, byte[] body)
		{
			response.StatusCode = code;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.OutputStream.Close();
		}

		// --- answer building ---

		private static Dictionary<string, object> J(params object[] keysAndValues)
		{
			Dictionary<string, object> table = new Dictionary<string, object>();
			for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
				table[(string)keysAndValues[i]] = keysAndValues[i + 1];
			return table;
		}

		private static Dictionary<string, object> Status(string status)
		{
			return J("status", status);
		}

		// "failed_coin" / "failed_cash" / "failed_energy" when the player has less than amount of that currency, else null.
		private static string Short(PlayerState p, string type, int amount)
		{
			if (amount <= 0 || p.GetCurrency(type) >= amount)
				return null;
			return type == "coin" || type == "cash" || type == "energy" ? "failed_" + type : null;
		}

		// The player's values that the parsers read from a "player" object.
		private Dictionary<string, object> PlayerJson(PlayerState p, long now)
		{
			BaseData.ExpLevel exp = Data.ExpAt(p.Level);
			Dictionary<string, object> j = J(
				"id", p.Id, "nickname", p.Nickname, "image_url", p.ImageUrl,
				"level", p.Level, "exp", p.Exp, "exp_min", exp.ExpMin, "exp_max", exp.ExpMax,
				"coin", p.Coin, "cash", p.Cash,
				"energy", p.Energy, "energy_max", p.EnergyMax, "remain_time", p.EnergyRemainTime(now), "energy_remain_time", p.EnergyRemainTime(now),
				"point", p.Point, "all_best_point", p.AllBestPoint, "best_perfect_num", p.BestPerfectNum,
				"num_game_complete", p.NumGameComplete, "num_game_play", p.NumGamePlay,
				"num_new_messages", p.Messages.Count, "setting_push", p.SettingPush,
				"num_invite", p.NumInvite, "num_nudge", p.NumNudge, "num_send_energy", p.NumSendEnergy,
				"purchased", p.NumPurchased > 0, "num_purchased", p.NumPurchased, "level_firstpurchased", p.LevelFirstPurchased,
				"num_gamble1", p.NumGamble1, "num_gamble2", p.NumGamble2, "lv_up_tk", p.LevelUpTickets,
				"free_panda_id", "0000", "minigame_chance", p.MinigameChance, "cp", p.ClanScore,
				"pvp_win", p.PvpWin, "pvp_lose", p.PvpLose, "pvp_best_streak", p.PvpBestStreak, "pvp_winning_streak", p.PvpWinningStreak,
				"has_seen_pvp_tut", p.HasSeenPvpTut, "tutorial", p.Tutorial);
			if (p.BestPandaLog.Length > 0)
				j["best_panda_log"] = p.BestPandaLog;
			return j;
		}

		// Adds exp; on reaching the level's maximum the player levels up and gets the new level's reward. True when levelled up.
		private bool GainExp(PlayerState p, int amount)
		{
			bool levelUp = false;
			p.Exp += amount;
			while (true)
			{
				BaseData.ExpLevel row = Data.ExpAt(p.Level);
				if (row.Level != p.Level || p.Exp < row.ExpMax || Data.Exp.Find(e => e.Level == p.Level + 1) == null)
					break;
				p.Level++;
				levelUp = true;
				BaseData.ExpLevel next = Data.ExpAt(p.Level);
				p.AddCurrency(next.RewardType, next.RewardAmount);
			}
			return levelUp;
		}
	}
}
