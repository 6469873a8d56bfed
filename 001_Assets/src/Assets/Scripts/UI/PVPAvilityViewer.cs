using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// PVP 유저의 공격, 방어, 피버력을 보여 줍니다.
/// </summary>
public class PVPAvilityViewer : MonoBehaviour
{
	/// <summary>
	/// The text attack.
	/// </summary>
	[SerializeField] TextMesh textAttack;
	
	/// <summary>
	/// The text defence.
	/// </summary>
	[SerializeField] TextMesh textDefence;
	
	/// <summary>
	/// The text fever.
	/// </summary>
	[SerializeField] TextMesh textFever;
	
	/// <summary>
	/// The gage attack.
	/// </summary>
	[SerializeField] GameObject gageAttack;
	
	/// <summary>
	/// The gage defence.
	/// </summary>
	[SerializeField] GameObject gageDefence;
	
	/// <summary>
	/// The gage fever.
	/// </summary>
	[SerializeField] GameObject gageFever;
	
	/// <summary>
	/// The ability attack now.
	/// </summary>
	private int abilityAttackNow = 0;
	
	/// <summary>
	/// The ability defence now.
	/// </summary>
	private int abilityDefenceNow = 0;
	
	/// <summary>
	/// The ability fever now.
	/// </summary>
	private int abilityFeverNow = 0;
	
	/// <summary>
	/// The ability attack add now.
	/// </summary>
	private int abilityAttackAddNow = 0;
	
	/// <summary>
	/// The ability defence add now.
	/// </summary>
	private int abilityDefenceAddNow = 0;
	
	/// <summary>
	/// The ability fever add now.
	/// </summary>
	private int abilityFeverAddNow = 0;
	
	/// <summary>
	/// The ability attack viewed.
	/// </summary>
	private int abilityAttackViewed = 0;
	
	/// <summary>
	/// The ability defence viewed.
	/// </summary>
	private int abilityDefenceViewed = 0;
	
	/// <summary>
	/// The ability fever viewed.
	/// </summary>
	private int abilityFeverViewed = 0;
	
	/// <summary>
	/// The ability attack add viewed.
	/// </summary>
	private int abilityAttackAddViewed = 0;
	
	/// <summary>
	/// The ability defence add viewed.
	/// </summary>
	private int abilityDefenceAddViewed = 0;
	
	/// <summary>
	/// The ability fever add viewed.
	/// </summary>
	private int abilityFeverAddViewed = 0;
	
	/// <summary>
	/// The ani curve gage change.
	/// </summary>
	[SerializeField] AnimationCurve AniCurveGageChange;
	
	/// <summary>
	/// The gage change delay.
	/// </summary>
	[SerializeField] float gageChangeDelay;
	
	/// <summary>
	/// The is add original to add.
	/// </summary>
	private bool isAddOriginalToAdd = false;
	
	/// <summary>
	/// The ability attack add text.
	/// </summary>
	private string abilityAttackAddText = string.Empty;
	
	/// <summary>
	/// The ability defence add text.
	/// </summary>
	private string abilityDefenceAddText = string.Empty;
	
	/// <summary>
	/// The ability fever add text.
	/// </summary>
	private string abilityFeverAddText = string.Empty;
	
	/// <summary>
	/// The is animation.
	/// </summary>
	private bool isAnimation = true;
	
	/// <summary>
	/// The ability attack max.
	/// </summary>
	[SerializeField] int abilityAttackMax = 1000;
	
	/// <summary>
	/// The ability defence max.
	/// </summary>
	[SerializeField] int abilityDefenceMax = 1000;
	
	/// <summary>
	/// The ability fever max.
	/// </summary>
	[SerializeField] int abilityFeverMax = 1000;
	
	/// <summary>
	/// The add sign.
	/// </summary>
	private string addSign = "+";
	
	/// <summary>
	/// Gets or sets the add sign.
	/// </summary>
	/// <value>
	/// The add sign.
	/// </value>
	public string AddSign
	{
		get { return addSign; }
		set { addSign = value; }
	}
	
	/// <summary>
	/// Gets or sets the attack now.
	/// </summary>
	/// <value>
	/// The attack now.
	/// </value>
	public int AttackNow
	{
		get { return abilityAttackNow; }
		set { SetAbilityAttack(value); }
	}
	
	/// <summary>
	/// Gets or sets the defence now.
	/// </summary>
	/// <value>
	/// The defence now.
	/// </value>
	public int DefenceNow
	{
		get { return abilityDefenceNow; }
		set { SetAbilityDefence(value); }
	}
	
	/// <summary>
	/// Gets or sets the fever now.
	/// </summary>
	/// <value>
	/// The fever now.
	/// </value>
	public int FeverNow
	{
		get { return abilityFeverNow; }
		set { SetAbilityFever(value); }
	}
	
	/// <summary>
	/// PVPAvilityType
	/// </summary>
	private enum PVPAvilityType {None, Attack, Defence, Fever};
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		textAttack.text = "0";
		textDefence.text = "0";
		textFever.text = "0";
	}
	
	/// <summary>
	/// Sets the add original to add.
	/// </summary>
	/// <param name='isAdd'>
	/// Is add.
	/// </param>
	public void SetAddOriginalToAdd(bool isAdd)
	{
		isAddOriginalToAdd = isAdd;
		
		if (isAdd)
		{
			addSign = "→";
		}
		else
		{
			addSign = "+";
		}
	}
		
	#region SetAbilityAttack
	/// <summary>
	/// Sets the ability attack.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	public void SetAbilityAttack(int now)
	{
		SetAbilityAttack(now, true);
	}
	
	/// <summary>
	/// Sets the ability attack.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityAttack(int now, bool isAnimation)
	{
		SetAbilityAttack(now, abilityAttackMax, isAnimation);
	}
	
	/// <summary>
	/// Sets the ability attack.
	/// </summary>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityAttack(bool isAnimation, int add)
	{
		SetAbilityAttack(abilityAttackNow, abilityAttackMax, isAnimation, add);
	}
	
	/// <summary>
	/// Sets the ability attack.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityAttack(int now, int max, bool isAnimation)
	{
		SetAbilityAttack(now, max, isAnimation, abilityAttackAddNow);
	}
	
	/// <summary>
	/// Sets the ability attack.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityAttack(int now, bool isAnimation, int add)
	{
		SetAbilityAttack(now, abilityAttackMax, isAnimation, add);
	}
	
	/// <summary>
	/// Sets the ability attack.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityAttack(int now, int max, bool isAnimation, int add)
	{
		abilityAttackNow = now;
		abilityAttackMax = max;
		abilityAttackAddNow = add;
	}
		
	/// <summary>
	/// Sets the ability attack max.
	/// </summary>
	/// <param name='max'>
	/// Max.
	/// </param>
	public void SetAbilityAttackMax(int max)
	{
		SetAbilityAttack(abilityAttackNow, max, true);
	}
	
	/// <summary>
	/// Sets the ability attack max.
	/// </summary>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityAttackMax(int max, bool isAnimation)
	{
		SetAbilityAttack(abilityAttackNow, max, isAnimation);
	}
	
	/// <summary>
	/// Sets the attack add text.
	/// </summary>
	/// <param name='addText'>
	/// Add text.
	/// </param>
	public void SetAttackAddText(string addText)
	{
		abilityAttackAddText = addText;
	}
	#endregion SetAbilityAttack
	
	#region SetAbilityDefence
	/// <summary>
	/// Sets the ability defence.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	public void SetAbilityDefence(int now)
	{
		SetAbilityDefence(now, true);
	}
	
	/// <summary>
	/// Sets the ability defence.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityDefence(int now, bool isAnimation)
	{
		SetAbilityDefence(now, abilityDefenceMax, isAnimation);
	}
	
	/// <summary>
	/// Sets the ability defence.
	/// </summary>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityDefence(bool isAnimation, int add)
	{
		SetAbilityDefence(abilityDefenceNow, abilityDefenceMax, isAnimation, add);
	}
	
	/// <summary>
	/// Sets the ability defence.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityDefence(int now, int max, bool isAnimation)
	{
		SetAbilityDefence(now, max, isAnimation, abilityDefenceAddNow);
	}
	
	/// <summary>
	/// Sets the ability defence.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityDefence(int now, bool isAnimation, int add)
	{
		SetAbilityDefence(now, abilityDefenceMax, isAnimation, add);
	}
	
	/// <summary>
	/// Sets the ability defence.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityDefence(int now, int max, bool isAnimation, int add)
	{
		abilityDefenceNow = now;
		abilityDefenceMax = max;
		abilityDefenceAddNow = add;
	}
	
	/// <summary>
	/// Sets the ability defence max.
	/// </summary>
	/// <param name='max'>
	/// Max.
	/// </param>
	public void SetAbilityDefenceMax(int max)
	{
		SetAbilityDefence(abilityDefenceNow, max, true);
	}
	
	/// <summary>
	/// Sets the ability defence max.
	/// </summary>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityDefenceMax(int max, bool isAnimation)
	{
		SetAbilityDefence(abilityDefenceNow, max, isAnimation);
	}
	
	/// <summary>
	/// Sets the defence add text.
	/// </summary>
	/// <param name='addText'>
	/// Add text.
	/// </param>
	public void SetDefenceAddText(string addText)
	{
		abilityDefenceAddText = addText;
	}
	#endregion SetAbilityDefence
	
	#region SetAbilityFever
	/// <summary>
	/// Sets the ability fever.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	public void SetAbilityFever(int now)
	{
		SetAbilityFever(now, true);
	}
	
	/// <summary>
	/// Sets the ability fever.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityFever(int now, bool isAnimation)
	{
		SetAbilityFever(now, abilityFeverMax, isAnimation);
	}
	
	/// <summary>
	/// Sets the ability fever.
	/// </summary>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityFever(bool isAnimation, int add)
	{
		SetAbilityFever(abilityFeverNow, abilityFeverMax, isAnimation, add);
	}
	
	/// <summary>
	/// Sets the ability fever.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityFever(int now, int max, bool isAnimation)
	{
		SetAbilityFever(now, max, isAnimation, abilityFeverAddNow);
	}
	
	/// <summary>
	/// Sets the ability fever.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityFever(int now, bool isAnimation, int add)
	{
		SetAbilityFever(now, abilityFeverMax, isAnimation, add);
	}
	
	/// <summary>
	/// Sets the ability fever.
	/// </summary>
	/// <param name='now'>
	/// Now.
	/// </param>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	/// <param name='add'>
	/// Add.
	/// </param>
	public void SetAbilityFever(int now, int max, bool isAnimation, int add)
	{
		abilityFeverNow = now;
		abilityFeverMax = max;
		abilityFeverAddNow = add;
	}
	
	/// <summary>
	/// Sets the ability fever max.
	/// </summary>
	/// <param name='max'>
	/// Max.
	/// </param>
	public void SetAbilityFeverMax(int max)
	{
		SetAbilityFever(abilityFeverNow, max, true);
	}
	
	/// <summary>
	/// Sets the ability fever max.
	/// </summary>
	/// <param name='max'>
	/// Max.
	/// </param>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	public void SetAbilityFeverMax(int max, bool isAnimation)
	{
		SetAbilityFever(abilityFeverNow, max, isAnimation);
	}
	
	/// <summary>
	/// Sets the fever add text.
	/// </summary>
	/// <param name='addText'>
	/// Add text.
	/// </param>
	public void SetFeverAddText(string addText)
	{
		abilityFeverAddText = addText;
	}
	#endregion SetAbilityFever
	
	#region 게이지 연산
	/// <summary>
	/// Starts the change gage.
	/// </summary>
	/// <param name='isAnimation'>
	/// Is animation.
	/// </param>
	private void StartChangeGage(bool isAnimation)
	{
		StopCoroutine("Co_ChangeGage");
		this.isAnimation = isAnimation;
		StartCoroutine("Co_ChangeGage");
	}
	
	/// <summary>
	/// Co_s the ChangeGage.
	/// </summary>
	private IEnumerator Co_ChangeGage()
	{
		bool isAnimation = this.isAnimation;
		int startAttackGageValue = abilityAttackViewed;
		int startDefenceGageValue = abilityDefenceViewed;
		int startFeverGageValue = abilityFeverViewed;
		int startAttackAddGageValue = abilityAttackAddViewed;
		int startDefenceAddGageValue = abilityDefenceAddViewed;
		int startFeverAddGageValue = abilityFeverAddViewed;
						
		float gageTime = 0;
		if (!isAnimation)
		{
			gageTime = gageChangeDelay;
		}
		while (gageTime < gageChangeDelay)
		{			
			gageTime += Time.smoothDeltaTime;
			
			if (gageTime > gageChangeDelay)
			{
				gageTime = gageChangeDelay;
			}
			
			yield return null;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Sets the gage.
	/// </summary>
	/// <param name='avilityType'>
	/// Avility type.
	/// </param>
	/// <param name='gage'>
	/// Gage.
	/// </param>
	/// <param name='textMesh'>
	/// Text mesh.
	/// </param>
	/// <param name='gageStart'>
	/// Gage start.
	/// </param>
	/// <param name='gageNow'>
	/// Gage now.
	/// </param>
	/// <param name='gageMax'>
	/// Gage max.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	private void SetGage(PVPAvilityType avilityType, ref GameObject gage, ref TextMesh textMesh, int gageStart, int gageNow, int gageMax, float time)
	{
		int abilityMax = 0;
		switch (avilityType)
		{
		case PVPAvilityType.Attack:
			abilityMax = abilityAttackMax;
			break;
			
		case PVPAvilityType.Defence:
			abilityMax = abilityDefenceMax;
			break;
		
		case PVPAvilityType.Fever:
			abilityMax = abilityFeverMax;
			break;
		}
		float aniCurvePer = AniCurveGageChange.Evaluate(time);
		float energyValue = gageMax == 0 ? 0 : (float)((float)gageStart + (float)((float)((float)gageNow - (float)gageStart) * aniCurvePer)) / (float)gageMax;
		gage.renderer.material.SetFloat("_Energy", energyValue);		
		
		float lerp = Math.Max(Math.Min(energyValue * 5, 1), 0);
		
		int abilityLerp = (int)gageStart + (int)(((int)gageNow - (int)gageStart) * aniCurvePer);
		abilityLerp = Math.Max(0, Math.Min(abilityLerp, abilityMax));
		
		switch (avilityType)
		{
		case PVPAvilityType.Attack:
			abilityAttackViewed = abilityLerp;
			break;
			
		case PVPAvilityType.Defence:
			abilityDefenceViewed = abilityLerp;
			break;
		
		case PVPAvilityType.Fever:
			abilityFeverViewed = abilityLerp;
			break;
		}
		
		textMesh.text = abilityLerp.ToString();
		textMesh.renderer.material.SetColor("_Color", new Color(1 - lerp, 1 - lerp, 1 - lerp, 1));
	}
	
	/// <summary>
	/// Sets the gage add.
	/// </summary>
	/// <param name='avilityType'>
	/// Avility type.
	/// </param>
	/// <param name='gage'>
	/// Gage.
	/// </param>
	/// <param name='textMesh'>
	/// Text mesh.
	/// </param>
	/// <param name='gageStart'>
	/// Gage start.
	/// </param>
	/// <param name='gageNow'>
	/// Gage now.
	/// </param>
	/// <param name='gageMax'>
	/// Gage max.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	private void SetGageAdd(PVPAvilityType avilityType, ref GameObject gage, ref TextMesh textMesh, int gageStart, int gageNow, int gageMax, float time)
	{
		int abilityMax = 0;
		switch (avilityType)
		{
		case PVPAvilityType.Attack:
			abilityMax = abilityAttackMax;
			break;
			
		case PVPAvilityType.Defence:
			abilityMax = abilityDefenceMax;
			break;
		
		case PVPAvilityType.Fever:
			abilityMax = abilityFeverMax;
			break;
		}
		float aniCurvePer = AniCurveGageChange.Evaluate(time);
		float energyValue = gageMax == 0 ? 0 : (float)((float)gageStart + (float)((float)((float)gageNow - (float)gageStart) * aniCurvePer)) / (float)gageMax;
		gage.renderer.material.SetFloat("_AddEnergy", energyValue);	
		
		float lerp = Math.Max(Math.Min(energyValue * 5, 1), 0);
		
		int abilityLerp = (int)gageStart + (int)(((int)gageNow - (int)gageStart) * aniCurvePer);
		abilityLerp = Math.Max(0, Math.Min(abilityLerp, abilityMax));
		
		switch (avilityType)
		{
		case PVPAvilityType.Attack:
			abilityAttackAddViewed = abilityLerp;
			break;
			
		case PVPAvilityType.Defence:
			abilityDefenceAddViewed = abilityLerp;
			break;
		
		case PVPAvilityType.Fever:
			abilityFeverAddViewed = abilityLerp;
			break;
		}
		
		string abilityAddText = string.Empty;
		
		int abilityNow = 0;
		
		switch (avilityType)
		{
		case PVPAvilityType.Attack:
			abilityNow = abilityAttackNow;
			abilityAddText = abilityAttackAddText;
			break;
			
		case PVPAvilityType.Defence:
			abilityNow = abilityDefenceNow;
			abilityAddText = abilityDefenceAddText;
			break;
		
		case PVPAvilityType.Fever:
			abilityNow = abilityFeverNow;
			abilityAddText = abilityFeverAddText;
			break;
		}
		
		if (!string.IsNullOrEmpty(abilityAddText))
		{
			textMesh.text += abilityAddText;
		}
		else if (isAddOriginalToAdd)
		{
			textMesh.text += addSign + (abilityNow + abilityLerp).ToString();
		}
		else
		{
			textMesh.text += addSign + abilityLerp.ToString();
		}
	}
	#endregion 게이지 연산
}
