/*
 * Two mode tabs point at each other through otherTab and share one static mode value. Start draws
 * each tab from that value. A click changes the value only when the other tab's mode is current,
 * then redraws both tabs: the matching tab shows the start button and the first material, and the
 * other hides the button and uses the second.
 */
using UnityEngine;

public class GameModeTapPvPTest : PandaUIButton
{
	[SerializeField]
    private GameModeTapPvPTest otherTab;
	[SerializeField]
    private DanceMode tabDanceMode;
	[SerializeField]
    private GameObject buttonModeGameStart;
	[SerializeField]
    private Material[] buttonMaterials;
    
	/// <summary>
	/// Static, so both tabs read and write the same value; it starts on the Hiphop mode until a
	/// click changes it.
	/// </summary>
	static DanceMode gameDanceMode = DanceMode.Hiphop_PvPGameMode;

    // Use this for initialization
    void Start()
    {
		Debug.Log ("" + gameObject.name);
		setTap();
    }
	
	void setTap()
	{
		if(gameDanceMode == DanceMode.Disco_NormalGameMode &&tabDanceMode == DanceMode.Disco_NormalGameMode ||
			gameDanceMode == DanceMode.Hiphop_PvPGameMode && tabDanceMode == DanceMode.Hiphop_PvPGameMode)
		{
			Debug.Log(""+this.gameObject.name +" / true");
			buttonModeGameStart.SetActiveRecursively (true);
			gameObject.renderer.material = buttonMaterials[0];
		}
		else
		{
			Debug.Log(""+this.gameObject.name +" / false");
			buttonModeGameStart.SetActiveRecursively (false);
			gameObject.renderer.material = buttonMaterials[1];
		}
	}

    protected override void ButtonClicked()
    {
		if(tabDanceMode == DanceMode.Hiphop_PvPGameMode && gameDanceMode == DanceMode.Disco_NormalGameMode)
		{
			gameDanceMode = DanceMode.Hiphop_PvPGameMode;
		}
		else if (tabDanceMode == DanceMode.Disco_NormalGameMode && gameDanceMode == DanceMode.Hiphop_PvPGameMode)
		{
			gameDanceMode = DanceMode.Disco_NormalGameMode;
		}
		setTap ();
		otherTab.setTap ();
    }
}
