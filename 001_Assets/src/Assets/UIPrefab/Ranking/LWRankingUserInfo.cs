/*
 * Fills one ranking row. SetRanking chooses a medal or a number and stores the zero-based index on
 * the picture button. SetPanda and SetPet parse comma-separated logs into selector images. The
 * contribution balloon stays hidden from Awake until SetContributeBalloon shows it.
 */
using System;
using UnityEngine;

public class LWRankingUserInfo : MonoBehaviour
{
	public TextMesh username;

	public TextMesh score;

	public TextMesh ranking;

	public GameObject rankingBG;

	public GameObject rankingPicture;

	public Material rank1;

	public Material rank2;

	public Material rank3;

	public PandaUIButtonOpenUserInfoModal picture;

	public zneGifAnimation pictureGIF;

	public MeshRenderer m_RenderLine;

	public RankingPetSelector petImage1;

	public RankingPetSelector petImage2;

	public RankingPandaSelector pandaImage;

	[SerializeField]
	private TextMesh contributeBalloonText;

	[SerializeField]
	private GameObject contributeBalloonX;

	[SerializeField]
	private GameObject contributeBalloonImage;

	private void Awake()
	{
		if (contributeBalloonText != null)
		{
			((Component)contributeBalloonText).renderer.enabled = false;
		}
		if (contributeBalloonX != null)
		{
			contributeBalloonX.renderer.enabled = false;
		}
		if (contributeBalloonImage != null)
		{
			contributeBalloonImage.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Each balloon part is optional and null-checked. The point uses group separators and always
	/// shows at least one digit, e.g. 1234567 gives "1,234,567" and 0 gives "0".
	/// </summary>
	public void SetContributeBalloon(int point)
	{
		if (contributeBalloonText != null)
		{
			((Component)contributeBalloonText).renderer.enabled = true;
			contributeBalloonText.text = string.Format("{0:###,###,##0}", point);
		}
		if (contributeBalloonX != null)
		{
			contributeBalloonX.renderer.enabled = true;
		}
		if (contributeBalloonImage != null)
		{
			contributeBalloonImage.renderer.enabled = true;
		}
	}

	public void SetRanking(int rank)
	{
		if (rank == 1)
		{
			rankingPicture.renderer.material = rank1;
			ranking.text = string.Empty;
			UnityEngine.Object.Destroy(rankingBG);
		}
		else if (rank == 2)
		{
			rankingPicture.renderer.material = rank2;
			ranking.text = string.Empty;
			UnityEngine.Object.Destroy(rankingBG);
		}
		else if (rank == 3)
		{
			rankingPicture.renderer.material = rank3;
			ranking.text = string.Empty;
			UnityEngine.Object.Destroy(rankingBG);
		}
		else
		{
			UnityEngine.Object.Destroy(rankingPicture);
			ranking.text = rank.ToString();
		}
		// The index is zero-based, so rank 1 maps to friendNumber 0.
		picture.friendNumber = rank - 1;
	}

	public void SetPanda(string pandaID)
	{
		if (pandaImage == null)
		{
			return;
		}
		if (pandaID == null || pandaID == string.Empty)
		{
			pandaImage.SetRankingPanda(inuse: false, null);
			return;
		}
		// Empty parts are dropped before counting. Three or more parts use the third and exactly
		// two use the first, so "a,b,c" shows c, "a,b" shows a, and "a" shows none.
		string[] array = pandaID.Split(new char[1]
		{
			','
		}, StringSplitOptions.RemoveEmptyEntries);
		if (array.Length > 2)
		{
			pandaImage.SetRankingPanda(inuse: true, array[2]);
		}
		else if (array.Length < 2)
		{
			pandaImage.SetRankingPanda(inuse: false, null);
		}
		else
		{
			pandaImage.SetRankingPanda(inuse: true, array[0]);
		}
	}

	public void SetPet(string petLog)
	{
		if (petLog == null || petLog == string.Empty)
		{
			petImage1.SetRankingPet(inuse: false, 0, 0);
			petImage2.SetRankingPet(inuse: false, 0, 0);
			return;
		}
		// Parts are read as integer pairs, so each part read must parse as an int. "3,5" shows one
		// pet and "3,5,7,2" shows two; a fifth part or an unpaired third part is ignored.
		string[] array = petLog.Split(new char[1]
		{
			','
		}, StringSplitOptions.RemoveEmptyEntries);
		if (array.Length < 2)
		{
			petImage1.SetRankingPet(inuse: false, 0, 0);
			petImage2.SetRankingPet(inuse: false, 0, 0);
			return;
		}
		int num = int.Parse(array[0]);
		int t = int.Parse(array[1]);
		petImage1.SetRankingPet(inuse: true, num, t);
		if (array.Length < 4)
		{
			petImage2.SetRankingPet(inuse: false, 0, 0);
			return;
		}
		int num2 = int.Parse(array[2]);
		int t2 = int.Parse(array[3]);
		petImage2.SetRankingPet(inuse: true, num2, t2);
	}
}
