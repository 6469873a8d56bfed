using UnityEngine;

public class ClanRankTap : PandaUIButton
{
    public ERANK_TYPE m_ClanRankTab;
    public Material[] mats;
    public Texture BGTextureOn1;

    [SerializeField] private RankingScroll rankingScroll;
    public ClanRankTap[] m_AnotherTab = new ClanRankTap[2];


    protected override void ButtonClicked()
    {
        foreach (ClanRankTap tap in m_AnotherTab)
            tap.UnSelected();

        Selected();
    }


    void Start()
    {
        if (RankingScroll.m_IsClanRankTab == m_ClanRankTab)
        {
            var obj = transform.parent.gameObject;
            obj.renderer.material.SetTexture("_MainTex", BGTextureOn1);
        }
    }

    protected override void Update()
    {
        base.Update();

    }
    // 탭을 누를때
    public void Selected()
    {
        rankingScroll.isStopUpdate = true;//글로벌, 클랜을  뻑처리 해줘.
        RankingScroll.m_IsClanRankTab = m_ClanRankTab; //클랜으로 보여야 해 (글로벌, 클랜) - 진실을 다른넘에게 넣어줌 (두탭을 다 동기화 시켜줌)
        RankingScroll.ChangeTab();
    }
    // 다른 탭을 누를때
    public void UnSelected()
    {

    }

}
