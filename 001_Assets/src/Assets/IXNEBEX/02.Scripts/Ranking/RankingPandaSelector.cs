using UnityEngine;

public class RankingPandaSelector : MonoBehaviour
{
    public void Awake()
    {
        renderer.enabled = false;
    }

    public void SetRankingPanda(bool isPandaUsed, string pandaID)
    {
        if (isPandaUsed == false)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
            renderer.material.mainTexture = PandaChecker.GetPandaInfoTextureSmall(int.Parse(pandaID));
        }
    }
}
