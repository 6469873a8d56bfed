/*
 * Builds the panda display on the result screen once, at Start. It first clears the level text,
 * gauge, description, fallback panda and rank sign, then fills them from the panda that was used.
 * A selected gacha panda takes priority, then a free panda from BuffPanda. If neither exists, the
 * fallback object is switched on and this GameObject is destroyed. Both display paths spawn a
 * dancing panda, set the gauge and rank sign, and clear the free-panda flag in BuffPanda and in
 * the "UsingFreePanda" PlayerPrefs key.
 */
using UnityEngine;

public class GameResultPanda : MonoBehaviour
{
	public TextMesh textLevel;
	public GameObject levelGageParent;
	public GameObject levelGage;
	public TextMesh textDesc;
	public GameObject jibriPanda;
	public GameObject signClass;
	public Material[]	classMats;
	
	public void Start ()
	{
		bool	newResult = true;	// 仮の変数
		textLevel.text = string.Empty;
		levelGageParent.SetActiveRecursively (false);
		textDesc.text = string.Empty;
		jibriPanda.SetActiveRecursively (false);
		signClass.renderer.enabled = false;
		
		PANDAINFO pandaInfo = PandaChecker.GetActivePandainfo (true);	// 使っているパンダを取得
		if ( pandaInfo != null )	// NullだったらBuffPandaFreeの機能つかってるから表示しないよ
		{	// フリーパンダじゃなくてガチャパンダが選択されてる
			GameObject panda = null;
			// Because newResult is always true, nr is simply whether the user's newRecord flag is
			// set; it picks a ceremony or a dance animation.
			bool	nr = LCSocialPlatform.myUserInfo.newRecord == newResult;
			panda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(pandaInfo.id), nr).gameObject;
			
			if ( panda != null && nr == true ) {
				// Random.Range with ints leaves out the upper bound, so this picks Ceremony01 or
				// Ceremony02, and the dance line picks Dance01 to Dance11.
				panda.animation.Play(string.Format("Ceremony{0:00}", Random.Range(1,3)) );
			} else if ( panda != null ) {
				panda.animation.Play(string.Format("Dance{0:00}", Random.Range(1,12)) );
			}
			if ( AudioPlayer.GetInstance() && LCSocialPlatform.myUserInfo.newRecord == true )
			{
				AudioPlayer.GetInstance().PlaySound( Soundlist.NewResultBJ );
			}
			if (panda != null) {
				panda.transform.position = new Vector3(-0.035f, -5.6f, -6f);
				panda.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				// With no cash bonus panda, x goes -1, then -1.2, then is negated to 1.2.
				// Otherwise the spawned scale is multiplied by 1.2 and x flipped, so (1,1,1) would
				// end as (-1.2,1.2,1.2).
				if (LCSocialPlatform.myUserInfo.cashBonusPanda <= 0) {
					panda.transform.localScale = new Vector3(-1f, 1f, 1f);
				}
				panda.transform.localScale *= 1.2f;
				panda.transform.localScale = new Vector3(panda.transform.localScale.x * -1, panda.transform.localScale.y, panda.transform.localScale.z);
			}
			
			textLevel.text = "LV." + pandaInfo.level;
			levelGageParent.SetActiveRecursively (true);
			// Gauge fill is level over max_level, so level 3 of 10 gives 0.3.
			levelGage.renderer.material.SetFloat ("_Energy", (float)pandaInfo.level / (float)pandaInfo.max_level);
			textDesc.text = pandaInfo.levelDescription;
			BuffPanda.usingFreePanda = false;
			
			// ランクが表示されるパンダなら表示する。
			signClass.renderer.enabled = true;
			// S, A and B map to classMats 0 to 2, and any other quality value goes to index 3, so
			// classMats needs at least four entries.
			if ( pandaInfo.quality == "S" ) {
				signClass.renderer.material = classMats[0];
			} else if ( pandaInfo.quality == "A" ) {
				signClass.renderer.material = classMats[1];
			} else if ( pandaInfo.quality == "B" ) {
				signClass.renderer.material = classMats[2];
			} else {
				signClass.renderer.material = classMats[3];
			}
			
			// Clearing and saving the persisted flag stops a later session from treating the free
			// panda as still in use.
			PlayerPrefs.SetInt("UsingFreePanda", 0);
			PlayerPrefs.Save();
		} else if ( BuffPanda.usingFreePanda )	// フリーパンダ表示
		{
			Debug.Log ("BuffPanda.freePanda.id " + BuffPanda.freePanda.id);
			GameObject freePanda = null;
			freePanda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(BuffPanda.freePanda.id)).gameObject;
			if ( freePanda != null ) {
				freePanda.animation.Play("Dance01");
			}
			if (freePanda != null) {
				freePanda.transform.position = new Vector3(-0.035f, -5.6f, -6f);
				freePanda.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				freePanda.transform.localScale = new Vector3(-1f, 1f, 1f);
				freePanda.transform.localScale *= 1.2f;
				freePanda.transform.localScale = new Vector3(freePanda.transform.localScale.x * -1, freePanda.transform.localScale.y, freePanda.transform.localScale.z);
			}

			textLevel.text = "LV." + BuffPanda.freePanda.level;
			levelGageParent.SetActiveRecursively (true);
			// The free panda's gauge uses a fixed ten-level scale: level 4 fills 0.4.
			levelGage.renderer.material.SetFloat ("_Energy", (float)BuffPanda.freePanda.level * 0.1f);
			textDesc.text = 
				BuffPanda.freePanda.levelDescription;
			
			// ランクが表示されるパンダなら表示する。
			signClass.renderer.enabled = true;
			if ( BuffPanda.freePanda.quality == "S" ) {
				signClass.renderer.material = classMats[0];
			} else if ( BuffPanda.freePanda.quality == "A" ) {
				signClass.renderer.material = classMats[1];
			} else if ( BuffPanda.freePanda.quality == "B" ) {
				signClass.renderer.material = classMats[2];
			} else {
				signClass.renderer.material = classMats[3];
			}
			
			BuffPanda.usingFreePanda = false;
			
			PlayerPrefs.SetInt("UsingFreePanda", 0);
			PlayerPrefs.Save();
			
			// The level is zeroed only after it has been written to the level text and gauge
			// above.
			BuffPanda.freePanda.level = 0;	// フリーパンダは１プレイごとにレベルリセットされてたのでリセット
		} else {	// 両方ともだめだったらジブリパンダ呼び出してこのオブジェクトを破棄
			jibriPanda.SetActiveRecursively (true);
			// Removing this object also removes the level and description displays, which stay
			// empty on this path.
			Object.Destroy(gameObject);
		}
		

	}
}
