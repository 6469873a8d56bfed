/*
 * Shows a ranking entry's panda texture on this renderer, hidden from Awake until SetRankingPanda
 * gets inuse true and a pandaID that parses as an int.
 */
using UnityEngine;

public class RankingPandaSelector : MonoBehaviour
{
    public void Awake()
    {
        renderer.enabled = false;
    }

    public void SetRankingPanda(bool inuse, string pandaID)
    {
        if (inuse == false)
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
