/*
 * Shows a chain count out of ten as "current/max" text and as the material's _Energy fill, and
 * adds one chain each time the tile factory's perfect sign reports a perfect pop.
 */
using UnityEngine;

public class CountGageMinigame : MonoBehaviour
{
    public TextMesh gageText;
    int currChain;
    private int maxChain = 10;
    
    void Awake()
    {
        gageText.text = string.Empty + currChain + "/" + maxChain;
        // The float casts avoid integer division: after 5 chains the fill is 5/10 = 0.5 rather
        // than 0.
        renderer.material.SetFloat("_Energy", (float)currChain / (float)maxChain);

        // Plain assignment replaces any callback set earlier, so only the most recently awakened
        // gauge hears perfect pops.
        TileFactory.GetInstance().perfectSign.perfectPopCallback = new PerfectPopCallback(NewChain);
    }

    void NewChain()
    {
        ++currChain;
        gageText.text = string.Empty + currChain + "/" + maxChain;
        renderer.material.SetFloat("_Energy", (float)currChain / (float)maxChain);
    }
}
