/*
 * Runs the panda that interrupts a PvP match, in two attacks. SetPanda must come first, since the
 * fever attack and Off use the main panda it builds. FeverAttack slides this object, with the main
 * panda and the fever pandas, from x = 10 to x = -10 while the fever pandas bob along the _yPos
 * curve. NormalAttack spawns a separate carrier holding a new panda and a printed number, flying
 * right to left. _carriers holds the carriers still in flight so that Off can destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvPInterruptPanda : MonoBehaviour
{
	[SerializeField] private AnimationCurve 	_yPos;
	[SerializeField] private PvPFeverPanda[]	_feverPands;
	[SerializeField] private UINumberPrinter	_number;
	[SerializeField] private UINumberPrinter	_numberPrefab;

	private string				_pandaId;
	private PvPPanda 			_mainPanda;
	private Transform 			_trans;
	/// <summary>
	/// Carriers from NormalAttack still in flight; each removes itself on arrival.
	/// </summary>
	private readonly List<GameObject>	_carriers	= new List<GameObject>();

	private readonly Vector3	_kInitScale			= new Vector3(-1.3f, 1.3f, 1);
	private readonly Vector3	_pandaInitPos		= Vector3.down * 3.3f;
	private readonly Vector3	_numInitPos			= new Vector3(3.410156f, -0.2569017f, 0);
	/// <summary>
	/// Parks the object at x = 10, the start x of both attacks, and keeps the number and the fever
	/// pandas hidden until an attack turns them on.
	/// </summary>
	void Awake()
	{
		_number.gameObject.SetActiveRecursively(false);
		_trans							= transform;
		_trans.localPosition 			= new Vector3(10.0f, 0, _trans.localPosition.z);
		foreach(PvPFeverPanda i in _feverPands)
		{
			i.IsOn						= false;
			i.Enable					= false;
		}
	}
	
	public void Off()
	{
		// Stops the attacks first so no coroutine keeps moving objects that are about to be
		// destroyed.
		StopAllCoroutines();
		foreach(GameObject g in _carriers)
		{
			if(g != null)
				Destroy(g);
		}
		_carriers.Clear();
		if(_mainPanda.gameObject != null)
			Destroy(_mainPanda.gameObject);
		if(_number.gameObject != null)
			Destroy(_number.gameObject);
		for(int i=(_feverPands.Length - 1); i>0; --i)
		{
			if(_feverPands[i].gameObject != null)
				Destroy(_feverPands[i].gameObject);
		}
	}
	
	public void FeverAttack()
	{
		StartCoroutine(Co_FeverAttack());
	}

	public void NormalAttack(int num)
	{
		StartCoroutine(Co_NormalAttack(num));
	}
	
	public void SetPanda(string pandaId)
	{
		_pandaId 						= pandaId;
		_mainPanda						= CreatePanda();
		_mainPanda.Parent				= _trans;
		_mainPanda.Position				= Vector3.down * 3.3f;
		_mainPanda.Scale				= _kInitScale;					
	}

	/// <summary>
	/// A null or empty id, or an id that yields no panda, falls back to id 1000. A non-numeric id
	/// makes int.Parse throw FormatException.
	/// </summary>
	private PvPPanda CreatePanda()
	{
		PvPPanda panda;
		if(!string.IsNullOrEmpty(_pandaId))
		 	panda 	= PandaChecker.InstantiatePvPPanda(int.Parse(_pandaId));
		else
			panda	= null;
		if(panda == null)
			panda = PandaChecker.InstantiatePvPPanda(1000);

		panda.Rotation 					= new Vector3(0,180,0);
		return panda;
	}
	
	private IEnumerator Co_FeverAttack()
	{
		_mainPanda.Play("Disco", WrapMode.Loop);
		foreach(PvPFeverPanda i in _feverPands)
		{
			i.Enable						= true;
			i.IsOn 							= true;
		}
		float x							= 10;
		float y							= Random.Range(-3.0f, 3.0f);
		Vector3 now						= _trans.localPosition;
		Vector3 initPos					= new Vector3(x, y, now.z);
		_trans.localPosition			= initPos;
		float time						= 0;
		// Stored as float so temp / length below is a fractional phase offset.
		float length					= _feverPands.Length;
		while(time < 1.0f)
		{
			float temp					= 0;
			foreach(PvPFeverPanda i in _feverPands)
			{
				// Each fever panda samples the curve at a different phase: with four pandas the
				// offsets are 0, 0.25, 0.5 and 0.75, added to time * 4.
				i.Pos					= new Vector3(i.Pos.x, _yPos.Evaluate(time * 4 + (temp++)/length), i.Pos.z);
			}	
			_trans.localPosition		= initPos + Vector3.right * -20 * time;
			// Dividing by 5 makes the crossing last about five seconds.
			time						+= Time.smoothDeltaTime / 5;
			yield return null;
		}
		// Snaps to the end, since the loop's last step stops short of time = 1.
		_trans.localPosition			= initPos + Vector3.right * -20;
		foreach(PvPFeverPanda i in _feverPands)
		{
			i.IsOn 						= false;
			i.Enable					= false;
		}
		_mainPanda.StopAnim();
	}
	
	private IEnumerator Co_NormalAttack(int num)
	{	
		GameObject carrier 		= new GameObject();
		_carriers.Add(carrier);
		carrier.transform.position = new Vector3(10, 0, _trans.localPosition.z);
		PvPPanda panda 			= CreatePanda();
		UINumberPrinter n 		= Instantiate(_numberPrefab) as UINumberPrinter;
		panda.Parent			= carrier.transform;
		panda.Scale				= _kInitScale;
		panda.Position			= _pandaInitPos;
		n.transform.parent		= carrier.transform;
		n.transform.localPosition 
								= _numInitPos;
		
		panda.Play("Shot1", WrapMode.Loop);
		n.PrintNumber(num);
		// Start and end heights are drawn separately, so the path can slant anywhere within -4 to
		// 4.
		Vector3 initPos			= new Vector3(10, Random.Range(-4.0f, 4.0f), _trans.localPosition.z);
		Vector3 dest			= new Vector3(-10, Random.Range(-4.0f, 4.0f), _trans.localPosition.z);
		carrier.transform.localPosition	
								= initPos;
		float time				= 0;
		while(time < 1.0f)
		{
			carrier.transform.localPosition 	
								= Vector3.Lerp(initPos, dest, time);
			// Dividing by 2 makes the flight last about two seconds.
			time 				+= Time.smoothDeltaTime / 2;
			yield return null;
		}
		carrier.transform.localPosition
								= dest;
		_carriers.Remove(carrier);
		Destroy(carrier);
	}
}
