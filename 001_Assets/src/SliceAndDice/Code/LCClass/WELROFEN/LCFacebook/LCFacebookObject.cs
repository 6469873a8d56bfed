/*
 * Keeps a single MonoBehaviour alive across scene loads so code outside components can run
 * coroutines on it. Reading instance creates a GameObject with this component when none exists,
 * and the new component's Awake registers itself, so the getter returns it.
 */
using UnityEngine;
using System.Collections.Generic;
using WELROFEN;

public class LCFacebookObject : MonoBehaviour
{
	//
	//	Parameters
	//

	// singleton controll

	static LCFacebookObject lcFacebookObjectInstance = null;
	
	public static LCFacebookObject instance
	{
		get
		{
			// check instance
			CheckInstance();
			return lcFacebookObjectInstance;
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

	void OnLevelWasLoaded(int level)
	{
		// Runs on every scene load, dropping the stored callback.
		LCFacebook.onHideUnityCallbackInThis = null;
	}
	
	// Check Instance
	
	static void CheckInstance()
	{
		CheckInstance(null);
	}
	
	static void CheckInstance(LCFacebookObject newLCFacebookObject)
	{
		if (newLCFacebookObject != null)
		{
			if (lcFacebookObjectInstance != null)
			{
				// The first registered instance wins, so a later duplicate is destroyed.
				Destroy(newLCFacebookObject.gameObject);
			}
			else
			{
				lcFacebookObjectInstance = newLCFacebookObject;
				DontDestroyOnLoad(newLCFacebookObject.gameObject);
			}
		}
		else
		{
			if(lcFacebookObjectInstance==null)
			{
				GameObject lcFacebookObjectGameObject = new GameObject();
				lcFacebookObjectGameObject.name = "LCFacebook(AutoCreated)";
				lcFacebookObjectGameObject.AddComponent<LCFacebookObject>();
			}
		}
	}

	/// <summary>
	/// Public wrapper so other classes can start coroutines on this persistent object.
	/// </summary>
	public new Coroutine StartCoroutine(System.Collections.IEnumerator Iteration)
	{
		return base.StartCoroutine (Iteration);
	}
}
