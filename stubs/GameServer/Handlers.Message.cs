// Stand-in for the Disco Panda game server: the mailbox (messages and their gifts), energy gifts between players, invitations, nudges, rank brags and clan (BJ) gifts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		// Seconds between two energy gifts to the same friend.
		private const int GiftInterval = 3600;
		private const int DailyInviteLimit = 20;

		private void AddMessageRoutes()
		{
			Add("/messages/", c => J("status", "success_messages", "messages", c.Player.Messages.Select(m => (object)MessageJson(m)).ToList()));
			Add("/mailboxgift/use/", c => UseGifts(c, c.Player.Messages.Where(m => m.Id == c.Get("gid")).ToList(), "success_mailboxgift_use"));
			Add("/energygift/use/", c => UseGifts(c, c.Player.Messages.Where(m => m.Id == c.Get("gift_id")).ToList(), "success_energygift_use"));
			Add("/energygift/use/all/", c => UseGifts(c, c.Player.Messages.Where(m => !m.Mailbox && m.GiftType == "energy").ToList(), "success_energygift_use_all"));
			Add("/bjgift/use/", c => UseGifts(c, c.Player.Messages.Where(m => m.Id == c.Get("gid")).ToList(), "success_bjgift_use"));
			Add("/energygift/send/", SendEnergyGift);
			Add("/bjgift/send/", SendClanGift);
			Add("/bjinvite/send/", c => c.Player.ClanId.Length == 0 ? Status("failed_no_clan") : Status("success_bjinvite_send"));
			Add("/energyrequest/", c => J("status", "success_energyrequest", "num_invite_remain", Math.Max(0, DailyInviteLimit - c.Player.InvitedFriends.Count).ToString(), "used_friend_ids", c.Player.InvitedFriends.Cast<object>().ToList()));
			Add("/energyrequest/send/", Invite);
			Add("/nudge/send/", c => { c.Player.NumNudge++; return Status("success_nudge_send"); });
			Add("/game/showoff/", c => J("status", "success_game_showoff", "player", PlayerJson(c.Player, c.Now)));
		}

		private static Dictionary<string, object> MessageJson(PlayerState.Message m)
		{
			return J("id", m.Id, "sender_type", m.SenderType, "sender_name", m.SenderName, "friend_id", m.FriendId, "image_url", m.ImageUrl,
				"message", m.Text, "gift_type", m.GiftType, "gift_amount", m.GiftAmount, "time", m.Time, "mailbox", m.Mailbox);
		}

		private int GiftWait(PlayerState p, string friendId, long now)
		{
			long sent;
			if (!p.GiftSentAt.TryGetValue(friendId, out sent))
				return 0;
			return (int)Math.Max(0, sent + GiftInterval - now);
		}

		// Credits the messages' gifts and removes them from the mailbox.
		private object UseGifts(Call c, List<PlayerState.Message> messages, string status)
		{
			PlayerState p = c.Player;
			if (messages.Count == 0)
				return Status("failed_gift_does_not_exist");
			Dictionary<string, object> reward = J("cash", 0, "coin", 0, "energy", 0, "exp", 0);
			bool levelUp = false;
			foreach (PlayerState.Message m in messages)
			{
				if (m.GiftType == "exp")
					levelUp |= GainExp(p, m.GiftAmount);
				else
					p.AddCurrency(m.GiftType, m.GiftAmount);
				if (reward.ContainsKey(m.GiftType))
					reward[m.GiftType] = (int)reward[m.GiftType] + m.GiftAmount;
				p.Messages.Remove(m);
			}
			Dictionary<string, object> player = PlayerJson(p, c.Now);
			player["levelup"] = levelUp;
			return J("status", status, "player", player, "reward", reward);
		}

		private object SendEnergyGift(Call c)
		{
			PlayerState p = c.Player;
			PlayerState friend;
			if (!m_Players.TryGetValue(c.Get("fid"), out friend) || friend == p)
				return Status("failed_friend_does_not_exist");
			if (GiftWait(p, friend.Id, c.Now) > 0)
				return Status("failed_time_limit");
			string name = c.Get("sender_name").Length > 0 ? c.Get("sender_name") : p.Nickname;
			friend.Messages.Add(NewMessage("user", name, p.Id, c.Get("message"), "energy", 1, c.Now, false));
			p.GiftSentAt[friend.Id] = c.Now;
			p.NumSendEnergy++;
			return J("status", "success_energy_send", "player", PlayerJson(p, c.Now));
		}

		// An energy gift from the clan master to every other member of the clan.
		private object SendClanGift(Call c)
		{
			PlayerState p = c.Player;
			if (p.ClanId.Length == 0)
				return Status("failed_no_clan");
			string name = c.Get("sender_name").Length > 0 ? c.Get("sender_name") : p.Nickname;
			foreach (PlayerState member in ClanMembers(p.ClanId).Where(m => m != p).ToList())
				member.Messages.Add(NewMessage("user", name, p.Id, c.Get("message"), "energy", 1, c.Now, true));
			return Status("success_send_bjgift");
		}

		private object Invite(Call c)
		{
			PlayerState p = c.Player;
			string fid = c.Get("fid");
			if (fid.Length == 0)
				return Status("failed_friend_does_not_exist");
			if (p.InvitedFriends.Contains(fid))
				return Status("failed_already_used");
			if (p.InvitedFriends.Count >= DailyInviteLimit)
				return Status("failed_count_limit");
			p.InvitedFriends.Add(fid);
			p.NumInvite++;
			return J("status", "success_energyrequest_send", "num_invite", p.NumInvite, "player", PlayerJson(p, c.Now));
		}
	}
}
