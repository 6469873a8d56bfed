/*
 * Shows score comment banners that slide in from the sides for the user or the enemy. Awake
 * registers the instance for the static Inst accessor and parks both banners 4 units outside their
 * resting spots. ShowComment swaps in the material for the given comment type and restarts that
 * side's coroutine, which slides the banner in, holds it and slides it out.
 */
using UnityEngine;
using System.Collections;

public class PvPComment : MonoBehaviour {
	[SerializeField] private Material[] _scoreComments;
	[SerializeField] private Material[] _itemComments;

	[SerializeField] private Transform _user;
	[SerializeField] private Transform _enemy;
	[SerializeField] private Renderer _userComment;
	[SerializeField] private Renderer _enemyComment;

	private Vector3 _userPos;
	private Vector3 _enemyPos;
	private static PvPComment _inst = null;

	void Awake() {
		// The last instance to wake becomes Inst; until then Inst is null.
		_inst = this;

		_userPos = _user.localPosition;
		_enemyPos = _enemy.localPosition;

		_user.localPosition += Vector3.left * 4f;
		_enemy.localPosition += Vector3.right * 4f;
	}

	public static PvPComment Inst {
		get {
			return _inst;
		}
	}

	public void ShowComment(ESCORE_COMMENT eType, bool isUser) {
		if(isUser) {
			// The enum value indexes _scoreComments directly, so the array order must match the
			// enum.
			_userComment.material = _scoreComments[(int)eType];
			// Stopping by name first restarts the animation instead of running two at once.
			StopCoroutine("Co_UserComment");
			StartCoroutine("Co_UserComment");
		} else {
			_enemyComment.material = _scoreComments[(int)eType];
			StopCoroutine("Co_EnemyComment");
			StartCoroutine("Co_EnemyComment");
		}
	}

	IEnumerator Co_UserComment() {
		float _time = 0f;
		
		_user.localPosition = _userPos + Vector3.left * 4f;
		
		// Slides in over 0.5 s with easeOutBack because time advances ×2, holds 1.5 s, then slides
		// out with easeInBack over about 0.33 s at ×3.
		while(_time < 1f) {
			_user.localPosition = new Vector3(Calculate.Inst.easeOutBack(_userPos.x - 4f, _userPos.x, _time), _userPos.y, _userPos.z);

			_time += Time.smoothDeltaTime * 2f;
			yield return null;
		}
		
		_user.localPosition = _userPos;

		yield return new WaitForSeconds(1.5f);
		
		_time = 0f;
		while(_time < 1f) {
			_user.localPosition = new Vector3(Calculate.Inst.easeInBack(_userPos.x, _userPos.x - 4f, _time), _userPos.y, _userPos.z);
			
			_time += Time.smoothDeltaTime * 3f;
			yield return null;
		}
		
		_user.localPosition = _userPos + Vector3.left * 4f;
	}

	IEnumerator Co_EnemyComment() {
		float _time = 0f;
		
		_enemy.localPosition = _enemyPos + Vector3.right * 4f;
		
		// Mirrors the user banner, entering from and leaving to the right.
		while(_time < 1f) {
			_enemy.localPosition = new Vector3(Calculate.Inst.easeOutBack(_enemyPos.x + 4f, _enemyPos.x, _time), _enemyPos.y, _enemyPos.z);
			
			_time += Time.smoothDeltaTime * 2f;
			yield return null;
		}
		
		_enemy.localPosition = _enemyPos;
		
		yield return new WaitForSeconds(1.5f);
		
		_time = 0f;
		while(_time < 1f) {
			_enemy.localPosition =
					new Vector3(Calculate.Inst.easeInBack(_enemyPos.x, _enemyPos.x + 4f, _time),
					            _enemyPos.y, _enemyPos.z);
			
			_time += Time.smoothDeltaTime * 3f;
			yield return null;
		}
		
		_enemy.localPosition = _enemyPos + Vector3.right * 4f;
	}
}
