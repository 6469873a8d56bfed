/*
 * Each frame turns up to three assigned transforms about their local z axis by small fixed
 * amounts, the first one way and the other two the opposite way at different rates; unassigned
 * ones are skipped.
 */
using UnityEngine;

public class RotateLight : MonoBehaviour {
	public Transform m_LightingTransform3;
	public Transform m_LightingTransform2;
	public Transform m_LightingTransform;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 rotTarget = new Vector3(0f, 0f, 1f);
		// Amounts are per frame, not scaled by Time.deltaTime, so the spin speed follows the frame
		// rate.
		float RotValue = 0.005f;
		float RotValue2 = -0.001f;
		float RotValue3 = -0.004f;
	
		
		if(m_LightingTransform != null){
			
			if(m_LightingTransform.localEulerAngles.z > 360f || m_LightingTransform.localEulerAngles.z < 0f){
				RotValue *= -1;
			}
			
			m_LightingTransform.RotateAroundLocal(rotTarget, RotValue);
		}
		
		if(m_LightingTransform2 != null){
			
			if(m_LightingTransform2.localEulerAngles.z > 360f || m_LightingTransform2.localEulerAngles.z < 0f){
				RotValue2 *= -1;
			}
			m_LightingTransform2.RotateAroundLocal(rotTarget, RotValue2);
		}
		
		if(m_LightingTransform3 != null){
			
			if(m_LightingTransform3.localEulerAngles.z > 360f || m_LightingTransform3.localEulerAngles.z < 0f){
				RotValue3 *= -1;
			}
			m_LightingTransform3.RotateAroundLocal(rotTarget, RotValue3);
		}
	}
}
