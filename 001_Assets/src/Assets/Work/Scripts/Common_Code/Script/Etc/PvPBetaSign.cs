/*
 * Keeps this object only while server text 30002 contains "T".
 */
using UnityEngine;

public class PvPBetaSign : MonoBehaviour {

	// Use this for initialization
	void Start () {

		try
        {
            if (PandaUITextMesh.GetServerText(30002).Contains("T"))
            {
                return;
            }
        }
        catch
        {

        }
	
		// Reached when the text lacks "T" or the lookup throws.
		Destroy(gameObject);
	
	}
}
