/*
 * Shows a number for the weekly goal and the previous week's champion clan picture and name, all
 * read once in Start; WeeklyGoalPoint can replace the number afterwards.
 */
using System.Timers;
using UnityEngine;

public class RankingClanWeeklyGoal : MonoBehaviour
{
    [SerializeField]
    private UINumberPrinter     weeklyGoalPointPrinter;
    public zneGifAnimation pictureClan;
    public TextMesh clanName;
	void Start()
	{
        // Null or empty server text prints 0, while non-numeric text makes int.Parse throw, so the
        // clan picture and name below are then never set.
        if (!string.IsNullOrEmpty(PandaUITextMesh.GetServerText(10000)))
			weeklyGoalPointPrinter.PrintNumber(int.Parse(PandaUITextMesh.GetServerText(10000)));
        else
			weeklyGoalPointPrinter.PrintNumber(0);


        LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, pictureClan, LCSocialPlatform.lastWeekChampionRanking.clanProfileUrl, false);
        clanName.text = LCSocialPlatform.lastWeekChampionRanking.clanName;

	}

    /// <summary>
    /// Sets the weekly goal point shown by the printer.
    /// </summary>
    /// <value>The weekly goal point.</value>
    public int WeeklyGoalPoint
    {
        set
        {
            weeklyGoalPointPrinter.PrintNumber(value);
        }
    }

}
