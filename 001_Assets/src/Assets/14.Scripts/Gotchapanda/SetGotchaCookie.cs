using UnityEngine;

public class SetGotchaCookie : MonoBehaviour {

	public Material[] cookieMats;

	// Use this for initialization
	void Start () {
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		foreach (Material m in cookieMats)
		{
			if (m.mainTexture.name+".png" == DiscoPandaGamePlatform.gambleResult.assetName)
			{
				renderer.material = m;
				renderer.enabled = true;
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
		}
	
	}
}
