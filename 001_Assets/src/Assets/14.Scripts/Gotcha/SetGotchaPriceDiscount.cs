using UnityEngine;

public class SetGotchaPriceDiscount : MonoBehaviour {

	public TextMesh tmesh;

	// Use this for initialization
	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {
		tmesh.text = DiscoPandaGamePlatform.PetGambleInfo.cost.ToString();
	}
}
