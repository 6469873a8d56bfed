/*
 * One card in the attendance lottery grid. The shared counter AttendanceLotto.openedNum decides
 * which entry of DiscoPandaGamePlatform.continueGambleData each reveal shows, so cards show
 * results in the order they are opened. OpenLotto reveals a chosen card. LottoFinished reveals a
 * card that was never chosen, in gray. Both advance the counter.
 */
using UnityEngine;

public class LottoBlock : MonoBehaviour {
    public GameObject selectButton;
    public GameObject selectedBG;
    public GameObject[] items;
    	
	public RankingPetSelector petImage;
	public TextMesh RewardTextLong;
	public TextMesh RewardTextShort;
    bool opened = false;

	public AnimationCurve scaleAC;
    Vector3 defaultScale;
    public Material selectedBGGrayMat;
    public Material rewardTextShortGrayMat;
    bool closeFinished = false;

    void Awake(){
    	opened = false;
    	petImage.renderer.enabled = false;
    	defaultScale = transform.localScale;
    }

    void Update(){
        // While this card is unopened and the user's gambleCount is still above the number of
        // cards opened, the scale pulses along scaleAC over time since the level loaded.
        if(!opened && LCSocialPlatform.myUserInfo.gambleCount > AttendanceLotto.openedNum) {
            transform.localScale = defaultScale * scaleAC.Evaluate(Time.timeSinceLevelLoad);
        }else {
            transform.localScale = defaultScale;
        }
        // After LottoFinished, the button's tint alpha falls by 0.5 per second, so a start of 0.5
        // reaches 0 after about one second.
        if(selectButton != null && closeFinished) {
            Color ColorTemp = selectButton.renderer.material.GetColor("_TintColor");
            selectButton.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, ColorTemp.a - 0.5f* Time.deltaTime));
        }

    }
    

    /// <summary>
    /// The result comes from the shared counter, not from this card. The third card opened shows
    /// continueGambleData[2], whichever card it is. Only reward items whose texture name matches
    /// that entry's assetName are kept. The counter must stay within continueGambleData's range.
    /// </summary>
    public void OpenLotto(){
    	foreach(GameObject item in items) {
    		if(item.renderer.material.mainTexture.name != DiscoPandaGamePlatform.continueGambleData[AttendanceLotto.openedNum].assetName) {
                Destroy(item);
    		}
    	}
        Destroy(petImage.gameObject);
        Destroy(selectButton);
        Destroy(RewardTextLong.gameObject);

    	RewardTextShort.text = "+" + DiscoPandaGamePlatform.continueGambleData[AttendanceLotto.openedNum].rewardAmount;
    	opened = true;

    	AttendanceLotto.openedNum++;
    }

    /// <summary>
    /// The !opened guard makes this reveal happen only once per card and skips cards the player
    /// already opened. Each call takes the next unused entry and then advances the counter.
    /// </summary>
    public void LottoFinished(){
        if(!opened) {
            closeFinished = true;
            Destroy(selectedBG);
            
            selectButton.renderer.material = selectedBGGrayMat;
            selectButton.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));

            foreach(GameObject item in items) {
                if(item.renderer.material.mainTexture.name != DiscoPandaGamePlatform.continueGambleData[AttendanceLotto.openedNum].assetName) {
                    Destroy(item);
                }
            }
            Destroy(petImage.gameObject);
            Destroy(RewardTextLong.gameObject);

            RewardTextShort.text = "+" + DiscoPandaGamePlatform.continueGambleData[AttendanceLotto.openedNum].rewardAmount;
            RewardTextShort.renderer.material = rewardTextShortGrayMat;
            opened = true;

            AttendanceLotto.openedNum++;
        }
    }

	private void SetRankingPet(bool isPetUsing, int petNum){
		if(!isPetUsing){
			petImage.SetRankingPet(false, 0, 0);
            return;
		}
		else{
			petImage.SetRankingPet(true, petNum, 1);
		}
	}
    
}
