using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IXNEBEX;

/// <summary>
/// LoginObject를 상속받아기에 기본적으로는 LoginObject입니다.
/// 다만 ShotLoading관련해서만 처리합니다.
/// </summary>
public class LoginObjectNoTimeOut : LoginObject
{
	public override IEnumerator Co_ShotLoadingAnim()
	{
		Vector3 axis = new Vector3(0.0f, 0.0f, 1.0f);
		while (true)
		{
			m_TransfromShotLoading.RotateAroundLocal(axis, -0.1f);
			yield return null;
		}
	}
}
