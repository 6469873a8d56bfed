/*
 * Flashes a tinted overlay by animating the alpha of "_TintColor" on the referenced material,
 * rising and falling once per Show.
 */
using UnityEngine;
using System.Collections;

public class PvPDamageEffect : MonoBehaviour {
	public float EffectTime = 0f;
	
	[SerializeField] private Material _mat;

	private Color c;
	private bool _isPlaying = false;

	void Awake() {
		c = _mat.GetColor("_TintColor");
		// Overrides the serialized value, so every flash lasts 3 s.
		EffectTime = 3f;

		_mat.SetColor("_TintColor", new Color(c.r, c.g, c.b, 0f));
	}

	public void Show() {
		StartCoroutine(Co_Effect());
	}

	IEnumerator Co_Effect() {
		_isPlaying = true;
		
		float _time = 0f;
		while(_time <= EffectTime) {
			// v runs from 0 to 2. The first half bounces alpha up to 0.5 and the second brings it
			// back to 0. At 1.5 s v is 1, the peak.
			float v = 2f * _time / EffectTime;
			if(v <= 1f)
				_mat.SetColor("_TintColor", new Color(c.r, c.g, c.b, Calculate.Inst.easeOutBounce(0f, 0.5f, v)));
			else
				_mat.SetColor("_TintColor", new Color(c.r, c.g, c.b, Calculate.Inst.easeInBounce(0.5f, 0f, v - 1f)));
			
			_time += Time.smoothDeltaTime;
			yield return null;
		}
		_isPlaying = false;
	}
}
