/*
 * Shows the notice window first, then turns on the shop tutorial once the notice object has been
 * destroyed.
 */
using UnityEngine;

public class ItemShopOpenWindow : Notice 
{
	public GameObject m_NoticeWindow;
	public GameObject m_ShopTutorialWindow;

    void Awake()
    {
		m_NoticeWindow.SetActiveRecursively(true);
		m_ShopTutorialWindow.SetActiveRecursively(false);
    }

	void Update ()
	{
		if(!m_ShopTutorialWindow.active && m_NoticeWindow == null)
		{
			m_ShopTutorialWindow.SetActiveRecursively(true);
		}
    }
}
