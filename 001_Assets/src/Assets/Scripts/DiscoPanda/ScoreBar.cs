/*
 * Holds the running score and draws popping digits for the latest scoring event. The score lives
 * encoded in static _score1, and a second static _score2 moves by the same amounts; Update quits
 * if either relation breaks, so changes must pass through ScorePlus. NewScoreGot opens an event
 * with base points. AddScore, MultiplyScore and AddPerfectComboBonus revise that event by removing
 * its old total and adding the new one. Calculation then redraws the digits and the multiplier
 * sign, and Update animates them for 0.5 seconds. ScoreBarMinigame keeps only the callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreBar : MonoBehaviour
{
	[SerializeField]
	private UINumberPrinter scorePrinter;
	
	[SerializeField]
	protected GameObject poppingNumberPrefab;
	
	[SerializeField]
	protected Material[] numPoppingMats;

	[SerializeField]
	private Material[] numPoppingMatsBig;

	
	/// <summary>
	/// Digit objects for the event total, added points × multiplier; six are made in Awake and
	/// Calculation adds more for longer numbers.
	/// </summary>
	protected List<GameObject> poppingNumbers;
	/// <summary>
	/// Digit objects for the unmultiplied points, grown the same way.
	/// </summary>
	protected List<GameObject> poppingNumOriginal;
	[SerializeField]
	protected X24816Sign[] scoreX248;
	
	[SerializeField]
	protected GameObject perfectComboBonus;
	private List<GameObject> poppingNumbersComboBonus;
	/// <summary>
	/// Remaining pop animation time; NewScoreGot sets it to 0.5, and Update counts it down and
	/// feeds it to the curves.
	/// </summary>
	protected float poppingFrame;
	protected int currentMultiplyingScore = 1;
	
	public static int _score1;
	public static int _score2 = 1233;
	
	/// <summary>
	/// Stored as (value + 13) * randSeed; with randSeed 7, a score of 100 becomes 791 and reads
	/// back as 791 / 7 - 13 = 100. _score1 must stay a multiple of randSeed, which Update checks.
	/// </summary>
	public static int score
	{
		get {return _score1 / GameManager.randSeed - 13;}
		set {_score1 = (value+13) * GameManager.randSeed;}
	}

	public bool blackMarketStarted;
	public int scoreBlackMarket;

	public bool lastDanceStarted;
	public int scoreLastDance;

	protected int currentAddingScore;
	protected int currentAddingMargin;
	protected Vector3 showPos;

	public AnimationCurve transYCurve;
	public AnimationCurve scaleYCurve;
	
	public AnimationCurve alphaCurve;

	public AnimationCurve sumTransYCurve;

	public ScoredCallback scoredCallback;

	protected static ScoreBar instance;
	
	protected ScoreBar() {instance = this;}
	
	protected virtual void Awake()
	{
		poppingNumbers = new List<GameObject>();
		poppingNumOriginal = new List<GameObject>();
		// Pre-creates six digits for each row so typical scores need no instantiation.
		for(int i = 0; i < 6; i++)
		{
			poppingNumbers.Add(Instantiate(poppingNumberPrefab) as GameObject);
			poppingNumOriginal.Add(Instantiate(poppingNumberPrefab) as GameObject);
		}
		
		
		{
			for(int i = 0; i < scoreX248.Length; i++) {scoreX248[i].SetFrame(-1.0f);}
		}
	}
	
	void Start()
	{
		// Sets both values together so that _score2 - score starts at 1233, the middle of the
		// range Update accepts.
		score = 0;
		_score2 = 1233;
		scoreBlackMarket = 0;
		scoreLastDance = 0;
		blackMarketStarted = false;
		lastDanceStarted = false;
	}
	
	protected virtual void Update()
	{
		if(_score1 % GameManager.randSeed != 0)
		{
			Debug.Log("Error2");
			Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
			Application.Quit();
		}
		// _score2 must stay within 1232..1234 above score; ScorePlus moves both by the same amount
		// to keep the gap at 1233.
		if(_score2 - score > 1234 || _score2 - score < 1232)
		{
			Debug.Log("Error3");
			Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
			Application.Quit();
		}


		poppingFrame -= Time.deltaTime;
		
		// Once time runs out, everything is hidden and the timer is parked at -1 so later frames
		// only repeat the hide.
		if(poppingFrame <= 0.0f)
		{
			for(int i = 0; i < poppingNumbers.Count; i++)
			{
				poppingNumbers[i].renderer.enabled = false;
			}
			
			for(int i = 0; i < poppingNumOriginal.Count; i++)
			{
				poppingNumOriginal[i].renderer.enabled = false;
			}
			
			perfectComboBonus.renderer.enabled = false;
			
			poppingFrame = -1.0f;
			return;
		}
		
		for(int i = 0; i < poppingNumbers.Count; i++)
		{
			poppingNumbers[i].renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alphaCurve.Evaluate(poppingFrame)));
			
			// Totals rise from the 7.5 base that Calculation uses, following sumTransYCurve.
			poppingNumbers[i].transform.position = new Vector3(poppingNumbers[i].transform.position.x, 7.5f + sumTransYCurve.Evaluate(poppingFrame),poppingNumbers[i].transform.position.z);
			
			if(!lastDanceStarted)
				poppingNumbers[i].transform.localScale = new Vector3(poppingNumbers[i].transform.localScale.x, scaleYCurve.Evaluate(poppingFrame), poppingNumbers[i].transform.localScale.z);
			else
				poppingNumbers[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
		}
		
		for(int i = 0; i < poppingNumOriginal.Count; i++)
		{
			poppingNumOriginal[i].renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alphaCurve.Evaluate(poppingFrame)));
			
			poppingNumOriginal[i].transform.position = new Vector3(poppingNumOriginal[i].transform.position.x, 1.15f + transYCurve.Evaluate(poppingFrame), poppingNumOriginal[i].transform.position.z);
			if(!lastDanceStarted)
				poppingNumOriginal[i].transform.localScale = new Vector3(poppingNumOriginal[i].transform.localScale.x, scaleYCurve.Evaluate(poppingFrame), poppingNumOriginal[i].transform.localScale.z);
			else
				poppingNumOriginal[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
		}
		
		perfectComboBonus.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alphaCurve.Evaluate(poppingFrame)));
		// The combo bonus drifts up one unit per second while visible.
		perfectComboBonus.transform.Translate(0.0f, Time.deltaTime, 0.0f);
	}
	
	public virtual void Calculation()
	{
		scorePrinter.PrintNumber(score);
		
		if(scoredCallback != null)
			scoredCallback();

		for(int i = 0; i < poppingNumbers.Count; i++) { poppingNumbers[i].renderer.enabled = false; }

		int temp = 0;
		
		// During the last dance the total shows the points accumulated since it began, not just
		// this event.
		if(lastDanceStarted)
			temp = scoreLastDance;
		else
			temp = (currentAddingScore * currentMultiplyingScore);

		float c = 0.46f;
		
		// 점수 표시
		{
			int i = 0;
			// Writes digits right to left, least significant first, at x = 6, 5.54, 5.08 and so
			// on; 120 lays out 0, 2, 1. The loop body runs before the zero test, so 0 still shows
			// one digit.
			while(true)
			{
				int number = temp % 10;
				
				if(poppingNumbers.Count <= i)
				{
					poppingNumbers.Add(Instantiate(poppingNumberPrefab) as GameObject);
				}
				
				// 가로 위치재시정*********************
				
				
				poppingNumbers[i].renderer.material = numPoppingMats[number];
				poppingNumbers[i].renderer.enabled = true;
				poppingNumbers[i].transform.position = new Vector3(-c * i + 6.0f, 7.5f, -40.0f);
				
				temp /= 10;
				
				if(temp == 0)
				{
					break;
				}
				
				i++;
				
			}
		}
		
		// 곱하기점수 표시
		
		for(int i = 0; i < poppingNumOriginal.Count; i++) { poppingNumOriginal[i].renderer.enabled = false; }
		
		temp = currentAddingScore;
		
		{
			int i = 0;
			while(true)
			{
				int number = temp % 10;
				
				if(poppingNumOriginal.Count <= i)
				{
					poppingNumOriginal.Add(Instantiate(poppingNumberPrefab) as GameObject);
				}
				
				// 가로 위치재시정*********************
				
				
				poppingNumOriginal[i].renderer.material = numPoppingMats[number];
				poppingNumOriginal[i].renderer.enabled = true;
				
				// With multiplier 1 the digits shift 0.8 right; during the last dance they sit
				// near the position where the score was made.
				if(lastDanceStarted)
					poppingNumOriginal[i].transform.position = showPos + new Vector3(-c * i + 0.8f, 1.0f, -6.0f);
				else if(currentMultiplyingScore == 1)
					poppingNumOriginal[i].transform.position = new Vector3(-c * i + 0.8f, 1.15f, -8.0f);
				else
					poppingNumOriginal[i].transform.position = new Vector3(-c * i, 1.15f, -8.0f);

				
				temp /= 10;
				
				if(temp == 0)
				{
					break;
				}
				
				i++;
				
			}
		}

		// Lights only the sign matching a power of two from 2 to 64; any other multiplier shows no
		// sign.
		for(int i = 0; i < scoreX248.Length; i ++) {scoreX248[i].SetFrame(-1.0f);}
		
		if(currentMultiplyingScore == 2) scoreX248[0].SetFrame(1.0f);
		if(currentMultiplyingScore == 4) scoreX248[1].SetFrame(1.0f);
		if(currentMultiplyingScore == 8) scoreX248[2].SetFrame(1.0f);
		if(currentMultiplyingScore == 16) scoreX248[3].SetFrame(1.0f);
		if(currentMultiplyingScore == 32) scoreX248[4].SetFrame(1.0f);
		if(currentMultiplyingScore == 64) scoreX248[5].SetFrame(1.0f);
	}
	
	/// <summary>
	/// Every change goes to both statics, keeping Update's consistency checks satisfied.
	/// </summary>
	public virtual void ScorePlus(int number)
	{
		score += number;
		_score2 += number;
		if(blackMarketStarted)
			scoreBlackMarket += number;
		
		if(lastDanceStarted)
			scoreLastDance += number;
		
	}
	
	public virtual void NewScoreGot(int addition, Vector3 position)
	{
		currentAddingScore = addition;
		currentMultiplyingScore = 1;
		currentAddingMargin = 0;

		ScorePlus(currentAddingScore);

		showPos = position;
		// ScorePlus runs before this test, so a zero-point event still resets the event state but
		// draws nothing.
		if(addition == 0) return;

		Calculation();
		
		poppingFrame = 0.5f;
		
	}
	
	
	public void AddScore(int addition)
	{
		// Example: 10 points × 2 with no margin; adding 5 removes 20, makes 15 and adds 30, a net
		// gain of 10. The margin is not multiplied.
		ScorePlus(-(currentAddingScore * currentMultiplyingScore + currentAddingMargin));
		currentAddingScore += addition;
		ScorePlus( (currentAddingScore * currentMultiplyingScore + currentAddingMargin));
		Calculation();
	}
	
	public void MultiplyScore(float multiply)
	{
		ScorePlus(-(currentAddingScore * currentMultiplyingScore + currentAddingMargin));
		// Truncated to int: 1 × 1.5 gives 1, and 2 × 1.5 gives 3.
		currentMultiplyingScore = (int)(currentMultiplyingScore * multiply);
		ScorePlus( (currentAddingScore * currentMultiplyingScore + currentAddingMargin));
		Calculation();
	}
	
	public void AddPerfectComboBonus(int margin)
	{
		ScorePlus(-(currentAddingScore * currentMultiplyingScore + currentAddingMargin));
		currentAddingMargin += margin;
		ScorePlus(  (currentAddingScore * currentMultiplyingScore + currentAddingMargin));
		Calculation();
	}

	/// <summary>
	/// Falls back to a scene search when the field is unset; logs an error and returns null if none
	/// is found.
	/// </summary>
	public static ScoreBar GetInstance()
	{
		if(instance == null)
		{
			instance = FindObjectOfType(typeof(ScoreBar)) as ScoreBar;
		}
		
		if(instance == null)
		{
			Debug.LogError("ScoreBar needed");
		}
		
		return instance;
	}
}

public class ScoreBarMinigame : ScoreBar
{
	private ScoreBarMinigame() {instance = this;}

	/// <summary>
	/// Skips all digit drawing; the inherited Update still runs its checks and animation.
	/// </summary>
	public override void Calculation()
	{
		if(scoredCallback != null)
			scoredCallback();
	}
}
