/*
 * A PvP fever gauge that overrides the base value property, per-frame update and fever start and
 * finish. Setting fevers lights up to five PvPFeverPanda markers by fifths of the gauge. In fever
 * mode, Update publishes the filled fraction to PvPMgrOwner.SideFever, and it eases the drawn
 * shader value toward the real one every frame. Count picks a digit material for a number renderer
 * that Countable shows or hides, and Plus spawns four PvPPlus objects half a second apart. Popped
 * only adds gauge during fever mode and always returns false, so pops never start fever here.
 */
using UnityEngine;
using System.Collections;

public class PvPFeverGage : FeverGage
{
	[SerializeField]
	PvPFeverPanda[] _feverPanda;

	[SerializeField]
	Material[] _numbers;

	[SerializeField]
	Renderer _number;

	[SerializeField]
	PvPPlus _plus;

	[SerializeField]
	Renderer _plusBar;

	float _preFever;
	int _count = -1;

	PvPFeverGage() {}

	public override float fevers
	{
		get
		{
			return base.fevers;
		}
		set
		{
			base.fevers = value;

			// Zero turns every marker off and snaps the drawn value to 0, so the bar drops without
			// easing.
			if (value == 0)
			{
				foreach (PvPFeverPanda p in _feverPanda)
				{
					p.IsOn = false;
				}
				_preFever = 0;
				return;
			}

			// term is floor(fullFever) / 5, which is 9.6 for 48. For example, fevers 20 lights
			// markers 0 to 2 (thresholds 0, 9.6 and 19.2). The loop indexes five entries, so
			// _feverPanda needs at least five.
			float term = (int)fullFever / 5f;

			for (int i = 0; i < 5; i++)
			{
				if (fevers >= term * i)
				{
					_feverPanda[i].IsOn = true;
				}
				else
				{
					_feverPanda[i].IsOn = false;
				}
			}
		}
	}

	public bool Countable
	{
		set
		{
			if (_number.enabled == value)
			{
				return;
			}
			_number.enabled = value;
		}
	}

	public int Count
	{
		get
		{
			return _count;
		}
		set
		{
			if (_count == value)
			{
				return;
			}

			_count = value;
			// value indexes _numbers directly and must be within its bounds. Because _count starts
			// at -1, the first assignment always applies a material.
			_number.sharedMaterial = _numbers[value];
		}
	}

	public void Plus()
	{
		StartCoroutine(Co_Plus());
	}

	IEnumerator Co_Plus()
	{
		// The bar holds the fraction at call time while the four objects spawn over about 1.5 s,
		// then it is cleared.
		_plusBar.material.SetFloat("_Energy", fevers / fullFever);
		Instantiate(_plus, transform.position + Vector3.back, Quaternion.identity);
		yield return new WaitForSeconds(0.5F);
		Instantiate(_plus, transform.position + Vector3.back, Quaternion.identity);
		yield return new WaitForSeconds(0.5F);
		Instantiate(_plus, transform.position + Vector3.back, Quaternion.identity);
		yield return new WaitForSeconds(0.5F);
		Instantiate(_plus, transform.position + Vector3.back, Quaternion.identity);
		_plusBar.material.SetFloat("_Energy", 0f);
	}

	protected override void Start()
	{
		_number.enabled = false;
		base.Start();

		fevers = 0f;
	}

	protected override void Update()
	{
		// for security 
		if (fevers + _fevers2 > 332.0f || fevers + _fevers2 < 328.0f)
		{
			Debug.Log("Error4 " + fevers + " " + _fevers2);
			// The network connection is closed before the app quits on a failed sum check.
			uLink.Network.Disconnect();
			Debug.Log("Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")");
			Application.Quit();
		}
		
		
		// update stuff
		if (status == FeverStatus.Stopped)
		{
			;
		}
		else if (status == FeverStatus.Finishing)
		{
			// Finishing drains 50 per second, so a full 48-point gauge empties in under a second.
			AddFever(-Time.deltaTime * 50.0f);
		}
		else if (feverMode)
		{
			// The published fraction is taken before this frame's drain.
			PvPMgrOwner.SideFever.Value = fevers / fullFever;

			if (GameManager.FeverType == 0) //fever
			{
				AddFever(-Time.deltaTime * DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed);
			}
			else if (GameManager.FeverType == 1) //rush
			{
				AddFever(-Time.deltaTime * 12f);
			}

			// check if the fever (thus play) should end
			if (fevers < 0.0f)
			{
				fevers = 0.0f;
				_fevers2 = 330.0f;
			}
		}
		
		if(fevers < 0.0f)
		{
			fevers = 0.0f;
			_fevers2 = 330.0f;
		}

		// At 60 fps the factor is about 0.167, so the drawn value closes roughly a sixth of the
		// remaining gap each frame.
		_preFever = Mathf.Lerp(_preFever, fevers, Time.deltaTime * 10f);

		renderer.sharedMaterial.SetFloat("_Energy", _preFever / fullFever);
	}
	
	#region Methods
	public override void FeverModeStart()
	{
		// Unlike the base version, this does not start back dancers.
		feverStartCallback();
		feverMode = true;
		feverPopping = true;
		
		artChanger.FeverMode();
	}
	
	public override void FeverModeFinish(bool autoPop = true, bool changeArt = true)
	{
		fevers = 0;
		_fevers2 = 330.0f;
		
		// A manual finish with a LongerFever item spends one and returns with fever mode still on
		// and the gauge empty. There is no per-fever limit on how many items this can spend.
		if(!autoPop && GameManager.cashItemLongerFever > 0)
		{
			GameManager.cashItemLongerFever--;
			PetImageShower.GetInstance().ShowPetImage( CashItemID.LongerFever );
			return;
		}
		
		feverFinishCallback(autoPop);
		
		feverMode = false;
		
		artChanger.NormalMode();
		
		if(autoPop)
		{
			feverPopping = false;
		}
	}
	
	// 다른 스크립트에서 미싱을 팝핑했을 때 호출
	public override bool Popped(int chains, bool isPerfect)
	{
		if (feverMode && fevers > 0.0f)
		{
			// increase fever threshold when fever is in progress
			if (isPerfect)
				AddFever(chains * DiscoPandaGamePlatform.FeverMode_PerfectGageIncreaseAmount);
			else
				AddFever(chains * DiscoPandaGamePlatform.FeverMode_GageIncreaseAmount);

			if (fevers > fullFever)
			{
				fevers = fullFever;
				_fevers2 = 330.0f - fullFever;
			}
		}

		return false;
	}
	#endregion
}
