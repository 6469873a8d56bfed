/*
 * Turns on a loading renderer at Start and then spins its transform about local Z forever, one
 * fixed step each frame.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoadingObject :  MonoBehaviour
{
	public MeshRenderer m_ShotLoading;
	
	public Transform m_TransfromShotLoading;
	
	private bool isInitDone = false;


	void Awake()
	{




	}
	
	void Start()
	{
		ShotLoaingOn();
	}
	
	
	
	public void ShotLoaingOn()
	{
		m_ShotLoading.enabled = true;
		StartCoroutine("Co_ShotLoadingAnim");
	}
	
	public IEnumerator Co_ShotLoadingAnim()
	{
		Vector3 rotationAxis = new Vector3(0.0f, 0.0f, 1.0f);
		
		while(true)
		{
			// The step is not scaled by Time.deltaTime, so the spin speed follows the frame rate.
			m_TransfromShotLoading.RotateAroundLocal(rotationAxis, -0.1f);
			yield return null;
		}
	}
}
