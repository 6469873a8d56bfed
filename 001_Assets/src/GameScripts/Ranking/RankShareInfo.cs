/*
 * Fills one row of the rank-share list. Places 1 to 3 get a medal material and no number, other
 * places lose the medal and show the number, and the row's share button is told which RankingList
 * entry it targets.
 */
using UnityEngine;

public class RankShareInfo : MonoBehaviour {

    public TextMesh username;
	public TextMesh score;
    public TextMesh ranking;

    public GameObject rankingPicture;

    public Material rank1;
    public Material rank2;
    public Material rank3;

	public zneGifAnimation picture;

	public PandaUIButtonRankShare button;

    public void CanShare(bool can)
    {
        button.CanShare(can);
    }

    public void SetRanking(int rank)
    {
        if (rank == 1)
        {
            rankingPicture.renderer.material = rank1;
            ranking.text = string.Empty;
        }
        else if (rank == 2)
        {
            rankingPicture.renderer.material = rank2;
            ranking.text = string.Empty;
        }
        else if (rank == 3)
        {
            rankingPicture.renderer.material = rank3;
            ranking.text = string.Empty;
        }
        else
        {
            Destroy(rankingPicture);
            ranking.text = rank.ToString();
        }

        // Ranks start at 1 and the list at 0, so rank 5 points the button at RankingList[4].
        button.friendNumber = rank - 1;
        
    }

    
}
