/*
 * Shows one clan ranking row; SetRanking gives ranks 1 to 3 a medal look and every other rank a
 * plain number.
 */
using UnityEngine;

public class LWRankingClanPointInfo : MonoBehaviour
{
	public TextMesh clanname;

	public TextMesh clanscore;

	public TextMesh username;

	public TextMesh userscore;

	public TextMesh ranking;

	public GameObject rankingBG;

	public GameObject rankingPicture;

	public Material rank1;

	public Material rank2;

	public Material rank3;

	public zneGifAnimation clanGIF;

	public zneGifAnimation userGIF;

	/// <summary>
	/// Medal ranks clear the number text and destroy the background. Any other rank, including 0 or
	/// a negative rank, destroys the medal picture and prints the rank, so 7 shows "7".
	/// </summary>
	public void SetRanking(int rank)
	{
		if (rank == 1)
		{
			rankingPicture.renderer.material = rank1;
			ranking.text = string.Empty;
			Object.Destroy(rankingBG);
		}
		else if (rank == 2)
		{
			rankingPicture.renderer.material = rank2;
			ranking.text = string.Empty;
			Object.Destroy(rankingBG);
		}
		else if (rank == 3)
		{
			rankingPicture.renderer.material = rank3;
			ranking.text = string.Empty;
			Object.Destroy(rankingBG);
		}
		else
		{
			Object.Destroy(rankingPicture);
			ranking.text = rank.ToString();
		}
	}
}
