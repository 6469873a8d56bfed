/*
 * On Awake, sets _Bright to 1 on the shared material, affecting every renderer using it.
 */
using UnityEngine;

public class SetDefaultBright : MonoBehaviour {

	void Awake()
	{
		renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
	}
}
