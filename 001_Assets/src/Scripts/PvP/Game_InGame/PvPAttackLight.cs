/*
 * Fades a light effect by feeding the material's "_Energy" from the _light curve, sampled at
 * elapsed/EffectTime from 0 to 1, then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PvPAttackLight : MonoBehaviour {
	[SerializeField] private Renderer _renderer;
	[SerializeField] private float EffectTime = 1f;
	[SerializeField] private AnimationCurve _light;

	IEnumerator Start() {
		float _time = 0f;
		
		while(_time < EffectTime) {
			_renderer.material.SetFloat("_Energy", _light.Evaluate(_time / EffectTime));
		
			_time += Time.smoothDeltaTime;
			yield return null;
		}

		Destroy(gameObject);
	}
}
