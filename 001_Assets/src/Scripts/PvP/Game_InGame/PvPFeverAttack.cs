/*
 * Runs the fever banner, in which a main panda and a row of backing pandas sweep across the screen
 * once. SetPanda must run before Show, because Co_Fever plays an animation on the panda it
 * creates.
 */
using UnityEngine;
using System.Collections;

public class PvPFeverAttack : MonoBehaviour {
	[SerializeField] private AnimationCurve _yPos;
	[SerializeField] private PvPFeverPanda[] _feverPands;
	[SerializeField] private PvPDISCO _prefab;
	private PvPPanda _mainPanda;
	private Transform _trans;

	void Awake() {
		_trans = transform;
		_trans.localPosition = new Vector3(10f, _trans.localPosition.x, _trans.localPosition.z);

		foreach(PvPFeverPanda feverPanda in _feverPands) {
			feverPanda.IsOn = false;
		}
	}

	public void Show() {
		StartCoroutine(Co_Fever());
	}

	public void SetPanda(string pandaId) {
		// A non-numeric id makes int.Parse throw. Empty ids and failed instantiation fall back to
		// id 1000.
		if(!string.IsNullOrEmpty(pandaId))
			_mainPanda = PandaChecker.InstantiatePvPPanda(int.Parse(pandaId));

		if(_mainPanda == null)
			_mainPanda = PandaChecker.InstantiatePvPPanda(1000);

		_mainPanda.Rotation = new Vector3(0f, 180f, 0f);
		_mainPanda.Parent = _trans;
		_mainPanda.Position = Vector3.down * 3.3f;
		_mainPanda.Scale = new Vector3(1.3f, 1.3f, 1f);
	}

	IEnumerator Co_Fever() {
		_mainPanda.Play("Attack4", WrapMode.Loop);
		foreach(PvPFeverPanda feverPanda in _feverPands) {
			feverPanda.IsOn = true;
		}

		// Starts 10 units right at a random height within ±3 and slides to 10 units left over 5 s,
		// since _time grows by a fifth of the frame time.
		float SET_POS = 10f;
		float py = Random.Range(-3f, 3f);
		Vector3 initPos = new Vector3(SET_POS, py, _trans.localPosition.z);

		_trans.localPosition = initPos;

		float _time = 0f;
		float length = _feverPands.Length;
		while(_time < 1f) {
			int i = 0;
			foreach(PvPFeverPanda feverPanda in _feverPands) {
				// Each backing panda samples _yPos at four times the progress plus i/length, so
				// with four pandas their phases differ by 0.25.
				feverPanda.Pos = new Vector3(feverPanda.Pos.x, _yPos.Evaluate(_time * 4f + i++ / length), feverPanda.Pos.z);
			}
			_trans.localPosition = initPos + Vector3.right * -2 * SET_POS * _time;

			_time += Time.smoothDeltaTime / 5f;
			yield return null;
		}
		_trans.localPosition = initPos + Vector3.right * -2 * SET_POS;

		// The backing pandas are switched off once the pass ends.
		foreach(PvPFeverPanda feverPanda in _feverPands) {
			feverPanda.IsOn = false;
		}
	}
}
