/*
 * Drives the tutorial's message panel. For each tutorial step it picks which sign, text and OK
 * marker are shown, sends an analytics event, plays a voice clip, and animates the panel's height.
 * ShowPanel(int) is the per-step entry point, FlipNextPanel starts a flip that swaps the material
 * halfway, and clicks go to the tutorial manager through ButtonClicked. Update reads whichever
 * animation is active from an elapsed timer that ShowPanel(Material) and FlipNextPanel reset.
 */
using ZalreLia;
using ZalreLia.RGA;
using UnityEngine;

public class TutorialPanelAnim : PandaUIButton
{
	private bool movingUp;

	private bool movingFlip;

	/// <summary>
	/// Seconds since the last ShowPanel(Material) or FlipNextPanel call. Both animations read their
	/// curves at this time and stop once it reaches 1.
	/// </summary>
	private float timing;

	public AnimationCurve upAni;

	public AnimationCurve flipAni;

	/// <summary>
	/// Material swapped in halfway through a flip; it is kept from an earlier flip when
	/// FlipNextPanel is given null.
	/// </summary>
	private Material nextMat;

	public TextMesh[] tutorialText;

	public GameObject noBack;

	public GameObject tutorialPandaFace;

	public GameObject tutorialx2Sign;

	public GameObject tutorialPaintSign;

	public GameObject tutorialSpecialSign;

	public StageManagerTutorial tutorialManager;

	private ErrorNotice cm;

	public GameObject OKSign;

	public static bool ispopup = false;

	protected override void Start()
	{
		base.Start();
		// The start setup runs only when all four sign objects are assigned: the panda face is
		// shown, and the other signs, the collider and the OK marker are hidden.
		if (tutorialPandaFace != null && tutorialx2Sign != null && tutorialPaintSign != null && tutorialSpecialSign != null)
		{
			tutorialPandaFace.GetComponent<Renderer>().enabled = true;
			tutorialx2Sign.GetComponent<Renderer>().enabled = false;
			tutorialPaintSign.GetComponent<Renderer>().enabled = false;
			tutorialSpecialSign.GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			OKSign.GetComponent<Renderer>().enabled = false;
		}
	}

	protected override void Update()
	{
		base.Update();
		timing += Time.deltaTime;
		// A flip takes priority over the upward move when both flags are set.
		if (movingFlip)
		{
			float y = flipAni.Evaluate(timing);
			// After half a second the material is replaced while the curve keeps moving the panel,
			// so the change lands mid-flip.
			if (timing > 0.5f)
			{
				GetComponent<Renderer>().material = nextMat;
			}
			base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
		}
		else if (movingUp)
		{
			float y = upAni.Evaluate(timing);
			base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
		}
		// Both animations end at one second, and the panel keeps the last height its curve gave.
		if (timing >= 1f)
		{
			movingUp = false;
			movingFlip = false;
		}
	}

	protected override void ButtonClicked()
	{
		tutorialManager.TutorialPanelClicked();
	}

	public void ShowPanel(Material mat)
	{
		if (mat != null)
		{
			GetComponent<Renderer>().material = mat;
		}
		// Stops any upward move and restarts the timer; the material changes only when one is
		// given.
		movingUp = false;
		timing = 0f;
	}

	public void FlipNextPanel(Material mat)
	{
		if (mat != null)
		{
			nextMat = mat;
		}
		movingFlip = true;
		timing = 0f;
	}

	public void ShowPanel(int tutorialNum)
	{
		// Sign and collider changes need all four sign objects assigned; the text, analytics and
		// audio parts below run regardless.
		if (tutorialPandaFace != null && tutorialx2Sign != null && tutorialPaintSign != null && tutorialSpecialSign != null)
		{
			GetComponent<Collider>().enabled = true;
			// Steps 0 to 4 show the panda face and keep the panel unclickable; only step 0 shows
			// the OK marker.
			if (tutorialNum >= 0 && tutorialNum < 5)
			{
				tutorialPandaFace.GetComponent<Renderer>().enabled = true;
				tutorialx2Sign.GetComponent<Renderer>().enabled = false;
				tutorialPaintSign.GetComponent<Renderer>().enabled = false;
				tutorialSpecialSign.GetComponent<Renderer>().enabled = false;
				GetComponent<Collider>().enabled = false;
				if (tutorialNum == 0)
				{
					OKSign.GetComponent<Renderer>().enabled = true;
				}
				else
				{
					OKSign.GetComponent<Renderer>().enabled = false;
				}
			}
			else if (tutorialNum == 5)
			{
				tutorialPandaFace.GetComponent<Renderer>().enabled = false;
				tutorialx2Sign.GetComponent<Renderer>().enabled = true;
				tutorialPaintSign.GetComponent<Renderer>().enabled = false;
				tutorialSpecialSign.GetComponent<Renderer>().enabled = false;
				Vector3 position = base.transform.position;
				base.transform.position = new Vector3(0f, 0f, position.z);
				OKSign.GetComponent<Renderer>().enabled = true;
			}
			else if (tutorialNum == 6)
			{
				tutorialPandaFace.GetComponent<Renderer>().enabled = false;
				tutorialx2Sign.GetComponent<Renderer>().enabled = false;
				tutorialPaintSign.GetComponent<Renderer>().enabled = false;
				tutorialSpecialSign.GetComponent<Renderer>().enabled = true;
				Vector3 position2 = base.transform.position;
				base.transform.position = new Vector3(0f, 0f, position2.z);
			}
			else if (tutorialNum == 7)
			{
				tutorialPandaFace.GetComponent<Renderer>().enabled = false;
				tutorialx2Sign.GetComponent<Renderer>().enabled = false;
				tutorialPaintSign.GetComponent<Renderer>().enabled = true;
				tutorialSpecialSign.GetComponent<Renderer>().enabled = false;
				Vector3 position3 = base.transform.position;
				base.transform.position = new Vector3(0f, 0f, position3.z);
			}
		}
		// Only the text at the step's index is shown, so a negative step hides them all. Steps 0,
		// 1, 2, 3, 5 and 6 also send an event in the FTUE category, while steps 4 and 7 send none.
		for (int i = 0; i < tutorialText.Length; i++)
		{
			if (!(tutorialText[i] == null))
			{
				if (i == tutorialNum)
				{
					tutorialText[i].GetComponent<Renderer>().enabled = true;
					if (tutorialNum == 0)
					{
						Debug.Log("RGAN: tutorial0");
						RGAnalyticsManager.SendEvent("FTUE", "LearnGame_Ok");
					}
					else if (tutorialNum == 1)
					{
						Debug.Log("RGAN: tutorial1");
						RGAnalyticsManager.SendEvent("FTUE", "Connect2Blocks");
					}
					else if (tutorialNum == 2)
					{
						Debug.Log("RGAN: tutorial2");
						RGAnalyticsManager.SendEvent("FTUE", "ConnectDiag");
					}
					else if (tutorialNum == 3)
					{
						Debug.Log("RGAN: tutorial3");
						RGAnalyticsManager.SendEvent("FTUE", "LongConnect");
					}
					else if (tutorialNum == 5)
					{
						Debug.Log("RGAN: tutorial5");
						RGAnalyticsManager.SendEvent("FTUE", "x2_Ok");
					}
					else if (tutorialNum == 6)
					{
						Debug.Log("RGAN: tutorial6");
						RGAnalyticsManager.SendEvent("FTUE", "BlockPattern");
					}
				}
				else
				{
					tutorialText[i].GetComponent<Renderer>().enabled = false;
				}
			}
		}
		// Steps past the end of the text array reuse the last text. With an empty array this line
		// throws, and the empty catch discards the exception.
		if (tutorialNum >= tutorialText.Length)
		{
			try
			{
				tutorialText[tutorialText.Length - 1].GetComponent<Renderer>().enabled = true;
			}
			catch
			{
			}
		}
		// Voice clips exist for steps 2 to 7. Each starts after 0.6 seconds, and only when an
		// audio player instance exists.
		if ((bool)AudioPlayer.GetInstance())
		{
			if (tutorialNum == 2)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_2Diagonal");
			}
			if (tutorialNum == 3)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_3Longer");
			}
			if (tutorialNum == 4)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_4Fever");
			}
			if (tutorialNum == 5)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_5X2Block");
			}
			if (tutorialNum == 6)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_6PatternBlock");
			}
			if (tutorialNum == 7)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_7ColoringBlock");
			}
		}
	}
}
