/*
 * Lays out the result-screen bonus board every frame from which of the three bonus texts are
 * rendering. The board hides when no bonus text is showing. A single visible bonus is centred on
 * the middle row, and two or more are stacked with score on top. The renderer.enabled flags it
 * reads are the ones the bonus setter components write in their own Update.
 */
using UnityEngine;

public class GameResultBox : MonoBehaviour
{
	public TextMesh bonusScoreText;
	public TextMesh bonusExpText;
	public TextMesh bonusCoinText;
	public TextMesh scoreImage;
	public GameObject expImage;
	public GameObject coinImage;
	public GameObject board;
	
	void Start ()
	{
	}

	void Update ()
	{
		/* ボーナスが表示されているのが１つか２つかでボードの大きさが変わる。それに合わせてテキストとシンボルの位置をずらす。 */
		CheckPandaAbilityPosition ();
	}

	void CheckPandaAbilityPosition ()
	{
		// The board is put back at the same fixed point on every call, so any move made to it
		// elsewhere is undone each frame.
		board.transform.position = new Vector3 (2.34f, -2.35f, -4.0f);
		// The board shows only while at least one bonus text is showing.
		if ( !bonusScoreText.renderer.enabled && !bonusExpText.renderer.enabled && !bonusCoinText.renderer.enabled ) {
			board.renderer.enabled = false;
		} else {
			board.renderer.enabled = true;
		}
		// In each single-bonus case the visible text goes to x 2.8 and its icon to x 1.7, both on
		// the middle row at y -2.3.
		if ( bonusScoreText.renderer.enabled && !bonusExpText.renderer.enabled && !bonusCoinText.renderer.enabled ) {
			bonusScoreText.transform.position = new Vector3 (2.8f, -2.3f, -5.0f);
			scoreImage.transform.position = new Vector3 (1.7f, -2.3f, -5.0f);
		} else if ( !bonusScoreText.renderer.enabled && bonusExpText.renderer.enabled && !bonusCoinText.renderer.enabled ) {
			bonusExpText.transform.position = new Vector3 (2.8f, -2.3f, -5.0f);
			expImage.transform.position = new Vector3 (1.7f, -2.3f, -5.0f);
		} else if ( !bonusScoreText.renderer.enabled && !bonusExpText.renderer.enabled && bonusCoinText.renderer.enabled ) {
			bonusCoinText.transform.position = new Vector3 (2.8f, -2.3f, -5.0f);
			coinImage.transform.position = new Vector3 (1.7f, -2.3f, -5.0f);
		} else if ( bonusScoreText.renderer.enabled ) {
			bonusScoreText.transform.position = new Vector3 (2.8f, -2.0f, -5.0f);
			bonusExpText.transform.position = new Vector3 (2.8f, -2.62f, -5.0f);
			bonusCoinText.transform.position = new Vector3 (2.8f, -2.62f, -5.0f);
			scoreImage.transform.position = new Vector3 (1.7f, -2.0f, -5.0f);
			expImage.transform.position = new Vector3 (1.7f, -2.62f, -5.0f);
			coinImage.transform.position = new Vector3 (1.7f, -2.62f, -5.0f);
			
		} else {
			bonusExpText.transform.position = new Vector3 (2.8f, -2.62f, -5.0f);
			bonusCoinText.transform.position = new Vector3 (2.8f, -2.0f, -5.0f);
			expImage.transform.position = new Vector3 (1.7f, -2.62f, -5.0f);
			coinImage.transform.position = new Vector3 (1.7f, -2.0f, -5.0f);

			if (bonusExpText.renderer.enabled && !bonusCoinText.renderer.enabled) {
				bonusExpText.transform.position = new Vector3 (2.8f, -2.3f, -5.0f);
				expImage.transform.position = new Vector3 (1.7f, -2.3f, -5.0f);
			} else if ( !bonusExpText.renderer.enabled && bonusCoinText.renderer.enabled ) {
				bonusCoinText.transform.position = new Vector3 (2.8f, -2.3f, -5.0f);
				coinImage.transform.position = new Vector3 (1.7f, -2.3f, -5.0f);
			}
		}
	}
}
