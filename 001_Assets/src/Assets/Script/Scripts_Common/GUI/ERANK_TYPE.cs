// Tab of the lobby ranking (RankingScroll.m_IsClanRankTab, ClanRankTap).
public enum ERANK_TYPE
{
	RankInTotal,
	RankInClan,
	ClanRank
}
