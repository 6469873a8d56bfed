/*
 * Button that opens the Game Center achievement screen; it hides itself in Start, so it stays
 * hidden unless other code shows it.
 */
using UnityEngine;

public class PandaUIButtonGamecenterAchievement : PandaUIButton
{
    protected override void Start()
    {
        base.Start();
        //デフォルトで非表示にしておく
        this.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void ButtonClicked()
    {
        WELROFEN.LCGameCenter.ShowAchievementUI();
    }
}
