/*
 * Destroys its own GameObject on wake once the stored theme-download flag equals 1.
 */
using UnityEngine;

public class ObnenixThemeReact : MonoBehaviour {
	
	void Awake()
	{
		if( PlayerPrefs.GetInt( "ObneNixThemeDownload", 0) == 1)
		{
			Destroy( this.gameObject);
			return;
		}
	}
}
