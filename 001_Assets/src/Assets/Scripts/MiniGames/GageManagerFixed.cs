/*
 * Shows a fixed score target of 50000 and fills the material's _Energy with the score's share of
 * it. The fill refreshes whenever the score bar reports a new score.
 */
using UnityEngine;

public class GageManagerFixed : MonoBehaviour
{
    public TextMesh gageText;
    private int maxScore = 50000;

    void Awake()
    {
        gageText.text = string.Empty + maxScore;
        // A score of 12500 gives a fill of 0.25. Scores above 50000 push the value past 1.
        renderer.material.SetFloat("_Energy", (float)ScoreBar.score / (float)maxScore);

        ScoreBar.GetInstance().scoredCallback = new ScoredCallback(NewScore);
    }

    void NewScore()
    {
        renderer.material.SetFloat("_Energy", (float)ScoreBar.score / (float)maxScore);
    }
}
