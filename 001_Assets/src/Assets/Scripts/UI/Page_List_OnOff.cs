using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Page_list_on off.
/// 판다 페이지 표시기.
/// </summary>
public class Page_List_OnOff : MonoBehaviour
{
	/// <summary>
	/// The dot mats
	/// </summary>
	public Material[] dotMats;
	
	/// <summary>
	/// The dot number.
	/// </summary>
	public float dotNum;
			
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		List<GameObject> now1 = new List<GameObject>();
		
		if (BuffPanda.pageScrolled < -0.95f - 13.23f * (dotNum - 0.5f) && BuffPanda.pageScrolled > -0.95f - 13.23f * (dotNum + 0.5f))
		{
			renderer.material = dotMats[0];
		}	
		else
		{
			renderer.material = dotMats[1];
		}
		
		now1.Add(gameObject);
		DiscoPandaPixelEditor.SetPixelPerfect(now1);
	}
}
