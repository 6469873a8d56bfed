/*
 * Shows one pet model under the target object. SetPet destroys any pet already shown and picks a
 * prefab from petFBXPrefList by pet kind. It then instantiates the prefab at the target's local
 * origin, mirrors it when not facing right, sets its level and starts a motion. SetMotion and
 * DeletePet act on the pet spawned last. The static instance is stored only when isInst is ticked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiProxyPet : MonoBehaviour{
	[SerializeField]
	private List <PetLevelClothes> petFBXPrefList;
	[SerializeField]
	private GameObject      target;
	
	PetLevelClothes petFBX;
	
	/// <summary>
	/// Set in Awake only on the component with isInst ticked; Ints returns null until then.
	/// </summary>
	static MultiProxyPet _inst;
	[SerializeField]
	bool isInst = false;
	
	public static MultiProxyPet Ints
	{
		get
		{
			return _inst;
		}	
	}
	
	void Awake()
	{
		if(isInst)
		{
			_inst = this;
		}	
	}
	
	public void SetPet(PetServerID petID, int level, bool isRight, PetMotion motion)
	{
		// Clears the previous pet first, so at most one pet sits under target; PetServerID.None
		// leaves none.
		DeletePet();
		
		if(petID == PetServerID.None)
			return;
		
		PetLevelClothes temp = null;
		
		if(petID == PetServerID.Chick)
		{
			temp = petFBXPrefList[0];
		}
		else if(petID == PetServerID.Chipmunk)
		{
			temp = petFBXPrefList[1];
		}
		else if(petID == PetServerID.Rabbit)
		{
			temp = petFBXPrefList[2];
		}
		else if(petID == PetServerID.Cat)
		{
			temp = petFBXPrefList[3];
		}
		else if(petID == PetServerID.Turtle)
		{
			temp = petFBXPrefList[4];
		}
		else if(petID == PetServerID.Pig)
		{
			temp = petFBXPrefList[5];
		}
		
		petFBX = Instantiate(temp) as PetLevelClothes;
		petFBX.petMaterial.SetFloat("_Bright", 1f);
		petFBX.gameObject.transform.parent = target.transform;
		petFBX.gameObject.transform.localPosition = Vector3.zero;
		
		if(isRight == false)
		{
			// Negates the absolute x scale so the pet faces left whatever the prefab's own x sign.
			petFBX.gameObject.transform.localScale = new Vector3(-Mathf.Abs(petFBX.gameObject.transform.localScale.x), petFBX.gameObject.transform.localScale.y, petFBX.gameObject.transform.localScale.z);
		}
		petFBX.SetLevel(level);
		
		SetMotion(motion);
	}
	
	public void SetMotion(PetMotion motion)
	{
		if(petFBX != null)
		{
			if(motion == PetMotion.Idle)
				StartCoroutine(CO_PetIdle(petFBX.gameObject));
			 
			else if(motion == PetMotion.Run)
				petFBX.gameObject.animation.CrossFade("Run01");
			
			else if(motion == PetMotion.Dance)
				petFBX.gameObject.animation.CrossFade("Dance");
		}
	}
	
	/// <summary>
	/// Plays Idle, then stops all animation on the next frame.
	/// </summary>
	IEnumerator CO_PetIdle(GameObject petFBX) {
		petFBX.animation.Play("Idle");
		
		yield return null;
		
		petFBX.animation.Stop();
		
		yield return null;
	}
	
	public void DeletePet()
	{
		if(petFBX != null)
			Destroy(petFBX.gameObject);
	}
}
