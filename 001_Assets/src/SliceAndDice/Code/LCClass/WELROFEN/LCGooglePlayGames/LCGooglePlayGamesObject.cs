/*
 * Keeps one MonoBehaviour alive across scene loads that watches for a finished Google Play Games
 * sign-in and can run coroutines. The instance getter creates a GameObject with this component
 * when none is registered yet, and Awake registers it or destroys a duplicate. Update polls the
 * pending callback stored on LCGooglePlayGames and, once PlayGameServices reports the player as
 * signed in, calls it with true.
 */
using UnityEngine;
using WELROFEN;

public class LCGooglePlayGamesObject : MonoBehaviour
{
	//
	//	Parameters
	//

	// singleton controll

	static LCGooglePlayGamesObject lcGooglePlayGamesObjectInstance = null;
	
	public static LCGooglePlayGamesObject instance
	{
		get
		{
			// check instance
			CheckInstance();
			return lcGooglePlayGamesObjectInstance;
		}
	}
	
	//
	//	Control
	//
	
	// Awake

	void Awake()
	{
		CheckInstance(this);
	}
	
	// Check Instance
	
	static void CheckInstance()
	{
		CheckInstance(null);
	}
	
	static void CheckInstance(LCGooglePlayGamesObject newLCGooglePlayGamesObject)
	{
		if (newLCGooglePlayGamesObject != null)
		{
			if (lcGooglePlayGamesObjectInstance != null)
			{
				// A second component is destroyed, so the first stays the only registered
				// instance.
				Destroy(newLCGooglePlayGamesObject.gameObject);
			}
			else
			{
				lcGooglePlayGamesObjectInstance = newLCGooglePlayGamesObject;
				DontDestroyOnLoad(newLCGooglePlayGamesObject.gameObject);
			}
		}
		else
		{
			if(lcGooglePlayGamesObjectInstance==null)
			{
				GameObject lcGooglePlayGamesObjectGameObject = new GameObject();
				lcGooglePlayGamesObjectGameObject.name = "LCGooglePlayGames(AutoCreated)";
				// AddComponent runs Awake right away, which registers this new component, so the
				// getter can return it.
				lcGooglePlayGamesObjectGameObject.AddComponent<LCGooglePlayGamesObject>();
			}
		}
	}

	// Update: the plugin answers a sign-in by its signed-in state; once it holds, the sign-in's callback is called (once).

	void Update()
	{
		LCGooglePlaySuccessCallback signInCallback = LCGooglePlayGames.lcGooglePlaySignInSuccessCallback;
		if (signInCallback != null && PlayGameServices.isSignedIn())
		{
			// Cleared before the call, so the callback runs once even if it throws; a callback it
			// sets itself stays pending.
			LCGooglePlayGames.lcGooglePlaySignInSuccessCallback = null;
			signInCallback(true);
		}
	}

	/// <summary>
	/// Forwards to MonoBehaviour.StartCoroutine on this persistent object, so coroutines started
	/// here outlive scene loads.
	/// </summary>
	public new Coroutine StartCoroutine(System.Collections.IEnumerator Iteration)
	{
		return base.StartCoroutine (Iteration);
	}
}
