/*
 * Button that opens the Google Play Games achievement screen when clicked; Start and Update only
 * defer to the base button.
 */
using UnityEngine;

public class PandaUIButtonAchievement : PandaUIButton
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void ButtonClicked()
    {
        WELROFEN.LCGooglePlayGames.ShowAchievementUI();
    }
}
