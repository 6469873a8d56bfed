/*
 * Shows one rank-up row's place. Places 1 to 3 get a medal material and also keep their number as
 * text, while any other value destroys the medal and shows the number alone.
 */
using UnityEngine;


public class RankUpUserInfo : MonoBehaviour {

	public TextMesh username;
	public TextMesh score;
    public TextMesh ranking;

    public GameObject rankingPicture;

    public Material rank1;
    public Material rank2;
    public Material rank3;

	public zneGifAnimation picture;

    public void SetRanking(int rank)
    {
        if (rank == 1)
        {
            rankingPicture.renderer.material = rank1;
            ranking.text = "1";
        }
        else if (rank == 2)
        {
            rankingPicture.renderer.material = rank2;
            ranking.text = "2";
        }
        else if (rank == 3)
        {
            rankingPicture.renderer.material = rank3;
            ranking.text = "3";
        }
        else
        {
            // Rank 0 or a negative rank also lands here.
            Destroy(rankingPicture);
            ranking.text = rank.ToString();
        }
    }
}
