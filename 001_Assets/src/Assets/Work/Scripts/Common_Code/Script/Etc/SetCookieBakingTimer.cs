using UnityEngine;

public class SetCookieBakingTimer : MonoBehaviour {

    public TextMesh tmesh;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
        tmesh.text = string.Format("{0}:{1:00}:{2:00}", (int)PandaUIButtonCookieOven.bakingTimer / 3600, ((int)PandaUIButtonCookieOven.bakingTimer % 3600) / 60, ((int)PandaUIButtonCookieOven.bakingTimer % 3600) % 60);
	}
}
