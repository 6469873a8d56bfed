/*
 * Toggles ranking sorting between single and PvP, keeping the choice in a static so it outlives
 * scene loads; the button is active only on the panda clan-rank tab.
 */
using UnityEngine;
using _SocialPlatform = LCSocialPlatform;

public class PandaUIButtonToggleRank : PandaUIButton
{
    public static bool SortBySingle = true;
    [SerializeField] private Material _toggleSingle;
    [SerializeField] private Material _togglePvP;
    [SerializeField] private RankingScroll rankingScroll;

    protected override void Start()
    {
        base.Start();
        renderer.material = SortBySingle ? _toggleSingle : _togglePvP;


        if (RankingScroll.m_IsClanRankTab == RankingScroll.IS_CLAN_RANK_TYPE.PANDA)
            gameObject.SetActiveRecursively(true);
        else
            gameObject.SetActiveRecursively(false);

    }

    protected override void ButtonClicked()
    {
        SortBySingle = !SortBySingle;
        renderer.material = SortBySingle ? _toggleSingle : _togglePvP;

        // Runs after SortBySingle is flipped, since ChangeTab takes no argument and the new sort
        // is held only in that static.
        rankingScroll.isStopUpdate = true;
        GameManager.ShotLoadingScreenOn();
        RankingScroll.ChangeTab();

    }
}
