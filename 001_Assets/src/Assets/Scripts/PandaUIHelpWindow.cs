/*
 * Paged help modal. Start opens page 0, and Next and Prev step m_Index, each swapping
 * m_RenderHelp's material to m_ListHelpMaterial[m_Index] and then calling Refresh. Refresh hides
 * Prev on the first page and Next on the last, and writes a one-based page counter. It also fills
 * the title and description from text IDs chosen by tutorialType and the page index.
 * GameManager.isPopedUp is set in Start and cleared in OnDestroy, so it spans the window's
 * lifetime.
 */
using UnityEngine;

public class PandaUIHelpWindow : ConfirmModal
{
    /// <summary>
    /// Selects which text table Refresh uses; a value outside the four handled cases leaves the
    /// texts unchanged.
    /// </summary>
    public TUTORIAL_TYPE tutorialType;
	public MeshRenderer m_RenderHelp;
    /// <summary>
    /// One material per page, so its length sets the page count and the bounds for Next and Prev.
    /// Unity's serialized array size replaces the initializer's 8.
    /// </summary>
    public Material[] m_ListHelpMaterial = new Material[8];
	
	public GameObject m_BtnNext;
	public GameObject m_BtnPrev;

	public TextMesh m_TxtPageInfo;
	public TextMesh titleText;
	public TextMesh textDescription;
    public TextMesh x2Description;
    public TextMesh SPDescription;
    public TextMesh patternDescription;
	
	/// <summary>
	/// Zero-based page index into m_ListHelpMaterial; it is passed unchanged to the text methods as
	/// their page number.
	/// </summary>
	private int m_Index;

	void Start()
	{
        // Analytics fire only when the window is opened from the Setting scene.
        if(Application.loadedLevelName == "Setting")
            ZalreLia.RGA.RGAnalyticsManager.SendEvent("Options", "Tutorial");

        GameManager.isPopedUp = true;
		
		m_Index = 0;
		m_RenderHelp.material = m_ListHelpMaterial[m_Index];
		
		// Hidden before Refresh runs; Refresh computes the same value for page 0.
		m_BtnPrev.active = false;
		
		Refresh();
	}

	public void Next()
	{
		// There is no bounds check here; Next relies on Refresh hiding m_BtnNext on the last page.
		m_Index += 1;
		m_RenderHelp.material = m_ListHelpMaterial[m_Index];
		
		Refresh();
	}
	
	public void Prev()
	{
		// Likewise unchecked, relying on m_BtnPrev being hidden on page 0.
		m_Index -= 1;
		m_RenderHelp.material = m_ListHelpMaterial[m_Index];

		Refresh();
	}
	public void Refresh()
	{
		// GameObject.active is Unity's legacy form of SetActive. With 8 materials, Prev is hidden
		// at m_Index 0 and Next at m_Index 7.
		m_BtnPrev.active = m_Index == 0 ? false : true;
		
		m_BtnNext.active = m_Index == m_ListHelpMaterial.Length - 1 ? false : true;
		
		// Shows one-based numbering: with 8 materials, m_Index 0 reads "1 / 8" and m_Index 7 reads
		// "8 / 8".
		m_TxtPageInfo.text = string.Format("{0} / {1}", m_Index + 1, m_ListHelpMaterial.Length);

        switch (tutorialType)
        {
            case TUTORIAL_TYPE.total:
                SetTitleAndDescriptionByIndex(m_Index);
                break;
            case TUTORIAL_TYPE.petFirstIn:
                SetPetFirstInTextByIndex(m_Index);
                break;
            case TUTORIAL_TYPE.readyFirstIn:
                SetPetReadyInTextByIndex(m_Index);
                break;
            case TUTORIAL_TYPE.pandaFirstIn:
                SetPandaFirstInTextByIndex(m_Index);
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Full tutorial with one title and body ID pair for each index from 0 to 14. Indexes 6 to 8
    /// reuse the panda tutorial's pairs, 9 to 11 the pet tutorial's and 12 to 14 the ready
    /// tutorial's. For indexes past 14 the extra descriptions are hidden and the previous title and
    /// body remain.
    /// </summary>
    private void SetTitleAndDescriptionByIndex(int index)
    {
        Debug.Log("Tutorial Img Num : " + index.ToString());

      
        // The three extra descriptions are hidden on every page and shown again only at index 5.
        x2Description.GetComponent<Renderer>().enabled = false;
        SPDescription.GetComponent<Renderer>().enabled = false;
        patternDescription.GetComponent<Renderer>().enabled = false;

        // 일반 게임 설명
        if (index == 0)
        {
            titleText.text = PandaUITextMesh.GetText(10064);
            textDescription.text = PandaUITextMesh.GetText(10056);
        }
        else if (index == 1)
        {
            titleText.text = PandaUITextMesh.GetText(10065);
            textDescription.text = PandaUITextMesh.GetText(10057);
        }
        else if (index == 2)
        {
            titleText.text = PandaUITextMesh.GetText(10066);
            textDescription.text = PandaUITextMesh.GetText(10058);
        }
        else if (index == 3)
        {
            titleText.text = PandaUITextMesh.GetText(10067);
            textDescription.text = PandaUITextMesh.GetText(10059);
        }
        else if (index == 4)
        {
            titleText.text = PandaUITextMesh.GetText(10068);
            textDescription.text = PandaUITextMesh.GetText(10060);
        }
        else if (index == 5)
        {
            x2Description.GetComponent<Renderer>().enabled = true;
            SPDescription.GetComponent<Renderer>().enabled = true;
            patternDescription.GetComponent<Renderer>().enabled = true;
            titleText.text = PandaUITextMesh.GetText(10069);
            textDescription.text = PandaUITextMesh.GetText(10070);
        }
        else if (index == 6)
        {
            titleText.text = PandaUITextMesh.GetText(10107);
            textDescription.text = PandaUITextMesh.GetText(10108);
        }
        else if (index == 7)
        {
            titleText.text = PandaUITextMesh.GetText(10109);
            textDescription.text = PandaUITextMesh.GetText(10110);
        }
        else if (index == 8)
        {
            titleText.text = PandaUITextMesh.GetText(10111);
            textDescription.text = PandaUITextMesh.GetText(10112);
        }
        // 펫첫진입 튜토리얼
        else if (index == 9)
        {
            titleText.text = PandaUITextMesh.GetText(10044);
            textDescription.text = PandaUITextMesh.GetText(10045);
        }
        else if (index == 10)
        {
            titleText.text = PandaUITextMesh.GetText(10046);
            textDescription.text = PandaUITextMesh.GetText(10047);
        }
        else if (index == 11)
        {
            titleText.text = PandaUITextMesh.GetText(10048);
            textDescription.text = PandaUITextMesh.GetText(10049);
        }
        // 펫1 첫진입 튜토리얼
        else if (index == 12)
        {
            titleText.text = PandaUITextMesh.GetText(10050);
            textDescription.text = PandaUITextMesh.GetText(10051);
        }
        else if (index == 13)
        {
            titleText.text = PandaUITextMesh.GetText(10050);
            textDescription.text = PandaUITextMesh.GetText(10052);
        }
        else if (index == 14)
        {
            titleText.text = PandaUITextMesh.GetText(10053);
            textDescription.text = PandaUITextMesh.GetText(10054);
        }
    }

    

    /// <summary>
    /// Pet tutorial text for pages 0 to 2; any other index keeps the previous text.
    /// </summary>
    private void SetPetFirstInTextByIndex(int index)
    {
        if (index == 0)
        {
            titleText.text = PandaUITextMesh.GetText(10044);
            textDescription.text = PandaUITextMesh.GetText(10045);
        }
        else if (index == 1)
        {
            titleText.text = PandaUITextMesh.GetText(10046);
            textDescription.text = PandaUITextMesh.GetText(10047);
        }
        else if (index == 2)
        {
            titleText.text = PandaUITextMesh.GetText(10048);
            textDescription.text = PandaUITextMesh.GetText(10049);
        }
    }

    /// <summary>
    /// Pages 0 and 1 share title ID 10050 and differ only in their body text.
    /// </summary>
    private void SetPetReadyInTextByIndex(int index)
    {
        if (index == 0)
        {
            titleText.text = PandaUITextMesh.GetText(10050);
            textDescription.text = PandaUITextMesh.GetText(10051);
        }
        else if (index == 1)
        {
            titleText.text = PandaUITextMesh.GetText(10050);
            textDescription.text = PandaUITextMesh.GetText(10052);
        }
        else if (index == 2)
        {
            titleText.text = PandaUITextMesh.GetText(10053);
            textDescription.text = PandaUITextMesh.GetText(10054);
        }
    }

    /// <summary>
    /// Uses the same ID pairs that the full tutorial shows at indexes 6 to 8.
    /// </summary>
    private void SetPandaFirstInTextByIndex(int index)
    {
        if (index == 0)
        {
            titleText.text = PandaUITextMesh.GetText(10107);
            textDescription.text = PandaUITextMesh.GetText(10108);
        }
        else if (index == 1)
        {
            titleText.text = PandaUITextMesh.GetText(10109);
            textDescription.text = PandaUITextMesh.GetText(10110);
        }
        else if (index == 2)
        {
            titleText.text = PandaUITextMesh.GetText(10111);
            textDescription.text = PandaUITextMesh.GetText(10112);
        }
    }

	void OnDestroy()
	{
		GameManager.isPopedUp = false;
	}
}
