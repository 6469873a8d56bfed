/*
 * Moves a single disco letter projectile from an attacker to a target, then destroys it. Shot
 * flies an arc set by curves and drops small lights along the way. FeverShot starts from a
 * letter-specific offset, eases into the target, then bounces off it spinning. Both pick the
 * material by EDISCO index, and with attack-up a fire child pulses in size throughout.
 */
using UnityEngine;
using System.Collections;

public class PvPDISCO : MonoBehaviour {
	[SerializeField] private Material[] DISCOMat;
	[SerializeField] private GameObject _light;
	[SerializeField] private AnimationCurve _positionX;
	[SerializeField] private AnimationCurve _positionY;
	[SerializeField] private AnimationCurve _scaleCurve;
	[SerializeField] private AnimationCurve _feverOnHit;
	[SerializeField] private Transform _fire;
	[SerializeField] private AnimationCurve _sin;

	private Transform _trans;
	private EDISCO _eType;
	private Vector3 _start;
	private Vector3 _end;
	private Vector3 _scale;
	private readonly float xRange = 0.5f;
	private readonly float yRange = 0.5f;

	void Awake() {
		_trans = transform;
		_scale = _trans.localScale;
		// The fire stays hidden unless a shot is launched with attack-up.
		_fire.renderer.enabled = false;
	}

	public void Shot(EDISCO eType, Vector3 start, Vector3 end, bool isAttackUp = false) {
		_eType = eType;
		_start = start;
		_end = end;
		// The enum value indexes DISCOMat, so the array needs an entry for each value used.
		renderer.material = DISCOMat[(int)eType];

		StartCoroutine(Co_Shot(isAttackUp));
	}

	public void FeverShot(EDISCO eType, Vector3 start, Vector3 end, bool isAttackUp = false) {
		_eType = eType;
		_start = start;
		_end = end;
		renderer.material = DISCOMat[(int)eType];

		StartCoroutine(Co_FeverShot(isAttackUp));
	}

	/// <summary>
	/// Drops a light effect at a random offset of up to 0.5 units in x and y around the letter.
	/// </summary>
	void CreateLight() {
		float addX = Random.Range(-xRange, xRange);
		float addY = Random.Range(-yRange, yRange);
		
		Instantiate(_light,
		            _trans.position + Vector3.right * addX + Vector3.up * addY,
		            Quaternion.identity);
	}

	IEnumerator Co_Shot(bool isAttackUp) {
		float _time = 0f;
		int index = 0;
		float randY = Random.Range(0.3f, 0.5f);
		int pariod = Random.Range(2, 3);

		_fire.renderer.enabled = isAttackUp;
		Vector3 fireInitScale = _fire.localScale;

		while(_time < 1f) {
			_trans.localScale = _scale * _scaleCurve.Evaluate(_time);
			// X follows _positionX from start to end. Y rises by randY (0.3–0.5) times _positionY,
			// sampled at _time × pariod. Z sits 2 units in front of start.
			_trans.position =
					new Vector3(_start.x + (_end.x - _start.x) * _positionX.Evaluate(_time),
					            _start.y + randY * _positionY.Evaluate(_time * pariod),
					            _start.z - 2f);

			// One light every 0.2 of the 1 s flight, about five per shot.
			if(0.2f * index < _time) {
				CreateLight();
				index++;
			}

			if(isAttackUp) {
				// Pulses the fire scale by up to a tenth of its size, with Y half a cycle behind
				// X.
				_fire.localScale =
					new Vector3(fireInitScale.x + _sin.Evaluate(_time * 2f) * fireInitScale.x / 10f,
					            fireInitScale.y + _sin.Evaluate(_time * 2f + 0.5f) * fireInitScale.y / 10f,
					            fireInitScale.z);
			}

			_time += Time.smoothDeltaTime;
			yield return null;
		}

		Destroy(gameObject);
	}

	IEnumerator Co_FeverShot(bool isAttackUp) {
		float _time = 0f;

		_fire.renderer.enabled = isAttackUp;
		Vector3 fireInitScale = _fire.localScale;
		
		while(_time < 1f) {
			
			if(_time < 1f) {
				// The letter bounces up to 1.5× size during the first half of _time, which runs
				// 1.5× fast, so this takes about 0.33 s.
				if(_time < 0.5f) {
					_trans.localScale = _scale * Calculate.Inst.easeOutBounce(0f, 1.5f, _time * 2f);
				} else {
					_trans.localScale = _scale * 1.5f;
				}
				// Starts from start shifted by the letter's GetXTerm/GetYTerm offset and eases in
				// toward end. S begins 3.2 units above start, and D begins 2 left and 1.4 up.
				_trans.position =
						new Vector3(Calculate.Inst.easeInExpo(_start.x + GetXTerm(), _end.x, _time), 
						            Calculate.Inst.easeInExpo(_start.y + GetYTerm(), _end.y, _time), _start.z - 2f);			
			}

			if(isAttackUp) {
				_fire.localScale =
					new Vector3(fireInitScale.x + _sin.Evaluate(_time * 2f) * fireInitScale.x / 10f,
					            fireInitScale.y + _sin.Evaluate(_time * 2f + 0.5f) * fireInitScale.y / 10f,
					            fireInitScale.z);
			}
			
			_time += Time.smoothDeltaTime * 1.5f;
			yield return null;
		}
		
		_trans.position = new Vector3(_end.x, _end.y, _start.z - 2f);
		_time = 0f;

		// Targets left of x = 0 are knocked further left and the rest further right.
		int direction = _end.x < 0f ? -1 : 1;
		
		while(_time < 1f) {
			// Over 1 s the letter slides 2 units outward, rises by _feverOnHit × 2, and spins 200
			// degrees per second.
			_trans.position =
					new Vector3(_end.x + direction * _time * 2f, _end.y + _feverOnHit.Evaluate(_time) * 2f, _start.z - 2f);
			_trans.Rotate(Vector3.forward * Time.smoothDeltaTime * 200f);

			if(isAttackUp) {
				_fire.localScale =
					new Vector3(fireInitScale.x + _sin.Evaluate(_time * 2f) * fireInitScale.x / 10f,
					            fireInitScale.y + _sin.Evaluate(_time * 2f + 0.5f) * fireInitScale.y / 10f,
					            fireInitScale.z);
			}

			_time += Time.smoothDeltaTime;
			yield return null;
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Letter offsets form a symmetric arch, with D and O at the sides and S at the top. Other
	/// values get no offset.
	/// </summary>
	float GetXTerm() {
		switch(_eType) {
		case EDISCO.D:
			return -2f;
		case EDISCO.I:
			return -1.5f;
		case EDISCO.S:
			return 0f;
		case EDISCO.C:
			return 1.5f;
		case EDISCO.O:
			return 2f;
		}
		return 0f;
	}
	
	float GetYTerm() {
		switch(_eType) {
		case EDISCO.D:
			return 1.4f;
		case EDISCO.I:
			return 2.7f;
		case EDISCO.S:
			return 3.2f;
		case EDISCO.C:
			return 2.7f;
		case EDISCO.O:
			return 1.4f;
		}
		return 0f;
	}
}
