/*
 * Plays one side's attack sequence in a PvP match: spotlight, attacker animation, projectiles,
 * then a damage sprite and the target's shock animation. IsUsers sets the direction: when true the
 * owner side attacks the proxy side, otherwise the reverse, and every panda, position and HP
 * lookup flips on it. Each public entry starts a coroutine that chains private steps with yield
 * return StartCoroutine, so each step waits for the one before. OnAttackUp creates a fire object,
 * and the next disco shot uses it and then clears it; Off stops every running coroutine and hides
 * the visuals.
 */
using UnityEngine;
using System.Collections;

public class PvPAttackEffect : MonoBehaviour {
	public bool IsUsers = false;
	public float EffectTime = 2f;
	public float DanceTime = 1f;

	[SerializeField] private Transform _spotlight;
	[SerializeField] private Transform _damage;
	[SerializeField] private PvPDISCO _prefab;
	[SerializeField] private GameObject _attackUpPref;
	[SerializeField] private AnimationCurve _sin;
	[SerializeField] private PvPItem_Stone _stone;
	[SerializeField] private Renderer _alphaWhite;
	private Vector3 _damageInitScale;
	private float _spotlightXScale;

	private PvPItem_AttackUp _attackFire;
	private bool _onAttackUp;

	private bool _isPlaying = false;
	private ESCORE_COMMENT _eType;

	/// <summary>
	/// Stores the spotlight's X scale and the damage sprite's full scale before hiding both,
	/// because Co_Spotlight and Co_Damage scale relative to these stored values.
	/// </summary>
	void Awake() {
		_spotlightXScale = _spotlight.localScale.x;
		_spotlight.renderer.enabled = false;

		_damageInitScale = _damage.localScale;
		_damage.localScale = Vector3.zero;
	}

	public bool OnAttackUp {
		private get { return _onAttackUp; }
		set {
			// Returning early keeps a repeated true from creating a second fire object.
			if(_onAttackUp == value) return;
			
			_onAttackUp = value;
			
			if(_onAttackUp) {
				_attackFire = (Instantiate(_attackUpPref) as GameObject).GetComponent<PvPItem_AttackUp>();
			} else {
				if(_attackFire != null)
					_attackFire.Off();
				_attackFire = null;
			}
		}
	}

	public void Off() {
		StopAllCoroutines();
		_damage.localScale = Vector3.zero;
		if(_attackFire != null) _attackFire.Off();
		_attackFire = null;
		_spotlight.renderer.enabled = false;
	}

	//--------------------------------------------------------------------------

	public void NormalAttack() {
		StartCoroutine("Co_NormalAttack");
	}
	
	public void FeverAttack(int count) {
		StartCoroutine(Co_FeverAttack(count, false));
	}

	public void LastFeverAttack(int count) {
		StartCoroutine(Co_FeverAttack(count, true));
	}

	public void ItemAttack() {
		StartCoroutine(Co_ItemAttack());
	}

	public void Spotlight(bool isOn) {
		StartCoroutine(Co_Spotlight(isOn));
	}

	//--------------------------------------------------------------------------

	IEnumerator Co_Damage(float timer) {
		// For the first 0.5 s the scale eases in from zero (time*2 maps 0–0.5 to 0–1), then holds
		// at full. The rotation wobbles by the curve sampled at five times the speed, times 10
		// degrees. When the timer ends the sprite is hidden by zeroing its scale.
		float _time = 0f;
		while(_time < timer) {
			if(_time < 0.5f) {
				_damage.localScale = _damageInitScale * Calculate.Inst.easeInExpo(0f, 1f, _time * 2f);
			} else {
				_damage.localScale = _damageInitScale;
			}

			_damage.localRotation = Quaternion.Euler(Vector3.forward * _sin.Evaluate(_time * 5f) * 10f);

			_time += Time.smoothDeltaTime;
			yield return null;
		}
		_damage.localScale = Vector3.zero;
	}

	IEnumerator Co_NormalAttack() {
		PvPComment.Inst.ShowComment(_eType, IsUsers);

		yield return StartCoroutine(Co_Spotlight(true));

		yield return StartCoroutine(Co_AnimQueue(GetOwnerPanda(), "Attack5", "Attack5"));
			
		yield return StartCoroutine(Co_Disco(OnAttackUp));
		
		// The damage sprite lasts 2 s while the target plays Shock1 five times.
		SetAttackDamage(2f);
		
		yield return StartCoroutine(Co_AnimQueue(GetProxyPanda(), "Shock1", "Shock1", "Shock1", "Shock1", "Shock1"));
			
		yield return StartCoroutine(Co_Spotlight(false));
	}

	IEnumerator Co_FeverAttack(int count, bool isLast = false) {
		if(PvPMgrOwner.EPvPEffect != EPVP_CURRENT_EFFECT.Damage) {
			// Counts 0–4 pick a "Disco" clip named after that EDISCO value, and count 5 starts the
			// fever dance. If the attacker is showing damage, it just waits 0.5 s instead.
			if(count < 5 && count > -1) {
				GetOwnerPanda().StopAnim();
				EDISCO eDisco = (EDISCO)count;
				yield return StartCoroutine(Co_AnimQueue(GetOwnerPanda(), "Disco" + eDisco.ToString()));
			} else if(count == 5) {
				GetOwnerPanda().OnFeverDance();
			}
		} else {
			yield return new WaitForSeconds(0.5f);
		}
		
		yield return StartCoroutine(Co_FeverDisco(count, OnAttackUp));
		
		SetAttackDamage(1f);
		
		// A target in fever skips the shock animation and only waits.
		if(PvPMgrProxy.EPvPEffect != EPVP_CURRENT_EFFECT.Fever) {
			yield return StartCoroutine(Co_AnimQueue(GetProxyPanda(), "Shock1"));
		} else {
			yield return new WaitForSeconds(1f);
		}
		
		// Only the last fever attack removes the spotlight and ends the dance, so earlier hits in
		// the chain keep them.
		if(isLast) {
			yield return StartCoroutine(Co_Spotlight(false));
			GetOwnerPanda().OffFeverDance();
		}
	}

	IEnumerator Co_ItemAttack() {
		yield return StartCoroutine(Co_AnimQueue(GetOwnerPanda(), "Dance04"));

		yield return StartCoroutine(Co_ThrowStone());
		
		SetAttackDamage(1f);
		
		yield return StartCoroutine(Co_AnimQueue(GetProxyPanda(), "Shock1"));
		
		yield return StartCoroutine(Co_Spotlight(false));
	}

	IEnumerator Co_Spotlight(bool isOn) {
		// Does nothing if the spotlight is already in the requested state, so a repeated call
		// doesn't restart the animation.
		if(_spotlight.renderer.enabled == isOn) yield break;

		if(isOn) _spotlight.renderer.enabled = true;

		float start = isOn ? 0 : 1;
		float end = isOn ? 1 : 0;
		float _time = 0f;
		while(_time <= 0.3f) {
			_spotlight.localScale =
				new Vector3(_spotlightXScale * Calculate.Inst.easeOutExpo(start, end, _time / 0.3f), _spotlight.localScale.y, _spotlight.localScale.z);
			
			_time += Time.smoothDeltaTime;
			yield return null;
		}
		// Snaps to the exact end scale, because the timed loop can stop just short of it.
		_spotlight.localScale =
			new Vector3(_spotlightXScale * end, _spotlight.localScale.y, _spotlight.localScale.z);

		if(!isOn) _spotlight.renderer.enabled = false;
	}

	IEnumerator Co_AnimQueue(PvPPanda panda, params string[] anims) {
		float animTime = 0f;

		foreach(string anim in anims) {
			animTime += panda.GetAnimationLength(anim);
			panda.CrossFadeQueued(anim, WrapMode.Once, 0.1f);
		}
		// The wait is the sum of the clip lengths minus 0.1 s per clip for crossfade overlap; for
		// example, five 0.5 s clips give 2.5 − 0.5 = 2.0 s.
		animTime -= anims.Length * 0.1f;

		float _time = 0f;
		while(_time <= animTime) {
			_time += Time.smoothDeltaTime;
			yield return null;
		}
	}

	IEnumerator Co_Disco(bool isAttackUp = false) {
		float _time = 0f;
		int index = 0;
		Vector3 start = IsUsers ? PvPMgrOwner.PandaPos + Vector3.up * 2f : PvPMgrProxy.Pos + Vector3.up * 2f;
		Vector3 end = IsUsers ? PvPMgrProxy.Pos + Vector3.up * 2f : PvPMgrOwner.PandaPos + Vector3.up * 2f;

		// The fire object is cleared before the shots, but isAttackUp was captured, so the shots
		// still carry the bonus.
		if(isAttackUp) {
			OnAttackUp = false;
		}

		// _time runs at 12× real time, so the loop lasts about 5/12 s. A shot fires each time
		// _time passes the next index (0 to 4), at most one per frame.
		while(_time < 5f) {
			if(index < _time) {
				PvPDISCO disco = Instantiate(_prefab) as PvPDISCO;
				disco.Shot((EDISCO)index, start, end, isAttackUp);
				
				index++;
			}
			
			_time += Time.smoothDeltaTime * 12f;
			yield return null;
		}
	}

	IEnumerator Co_FeverDisco(int count, bool isAttackUp = false) {
		Vector3 start = IsUsers ? PvPMgrOwner.PandaPos : PvPMgrProxy.Pos;
		Vector3 end = IsUsers ? PvPMgrProxy.Pos + Vector3.up * 2f : PvPMgrOwner.PandaPos + Vector3.up * 2f;

		// Negative counts become 0, and the modulo cycles through five disco types; for example,
		// count 7 gives type 2.
		count = count < 0 ? 0 : count;
		int max = 5;

		PvPDISCO disco = Instantiate(_prefab) as PvPDISCO;
		disco.FeverShot((EDISCO)(count % max), start, end, isAttackUp);

		if(isAttackUp) {
			OnAttackUp = false;
		}

		yield return new WaitForSeconds(0.6f);
	}

	IEnumerator Co_ThrowStone() {
		Vector3 start = IsUsers ? PvPMgrOwner.PandaPos : PvPMgrProxy.Pos;
		Vector3 end = IsUsers ? PvPMgrProxy.Pos + Vector3.up * 2f : PvPMgrOwner.PandaPos + Vector3.up * 2f;

		PvPItem_Stone stone = Instantiate(_stone) as PvPItem_Stone;
		stone.Shot(start, end);

		yield return new WaitForSeconds(0.6f);

		//돌 날라가는 소리
		if(AudioPlayer.GetInstance()) AudioPlayer.GetInstance().PlaySoundFile("Game_ItemSelectedEffect_Stone");
		
		// The white flash and camera shake play only when the opposing side throws.
		if(!IsUsers)
			StartCoroutine(Co_AlphaWhite());
	}

	IEnumerator Co_AlphaWhite() {
		_alphaWhite.enabled = true;
		
		float _time = 0f;
		Vector3 initPos = Camera.mainCamera.transform.position;
		
		while(_time < 1f) {
			_alphaWhite.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f - _time));
			// The camera jumps to random X and Y within ±0.3 each frame while alpha falls from 1
			// to 0 over about 0.5 s. It is then restored, and the flash object is destroyed.
			Camera.mainCamera.transform.position = new Vector3(Random.Range(-30f, 30f) / 100f, Random.Range(-30f, 30f) / 100f, initPos.z);
			
			_time += Time.smoothDeltaTime * 2f;
			yield return null;
		}
		
		Camera.mainCamera.transform.position = initPos;
		Destroy(_alphaWhite.gameObject);
	}

	//--------------------------------------------------------------------------

	public ESCORE_COMMENT CommentType {
		set {
			_eType = value;
		}
	}

	void ShowGrid() {
		if(!IsUsers)
			PvPUILinker.Inst.Bad();
		else
			PvPUILinker.Inst.Good();
	}

	/// <summary>
	/// Co_Damage is started by name so it can be stopped by name, and a new hit restarts the damage
	/// timer instead of running a second copy.
	/// </summary>
	void SetAttackDamage(float timer) {
		ShowGrid();
		StopCoroutine("Co_Damage");
		StartCoroutine("Co_Damage", timer);
	}

	/// <summary>
	/// The attacker panda; GetProxyPanda returns the target on the other side.
	/// </summary>
	PvPPanda GetOwnerPanda() {
		return IsUsers ? PvPMgrOwner.Panda : PvPMgrProxy.Panda;
	}

	PvPPanda GetProxyPanda() {
		return !IsUsers ? PvPMgrOwner.Panda : PvPMgrProxy.Panda;
	}

	HPGage GetOwnerHP() {
		return IsUsers ? PvPMgrOwner.HP : PvPMgrProxy.HP;
	}

	HPGage GetProxyHP() {
		return !IsUsers ? PvPMgrOwner.HP : PvPMgrProxy.HP;
	}
}
