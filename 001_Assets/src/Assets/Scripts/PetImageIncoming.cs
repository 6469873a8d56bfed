/*
 * Plays a one-shot slide-in for a pet picture. ShowPetImage swaps the material and restarts a
 * timer. Each frame, Update offsets the object horizontally from its starting local position by
 * showingAnim and stretches BG vertically by BGAnim, until the timer passes showingAnim's last key
 * time.
 */
using UnityEngine;

public class PetImageIncoming : MonoBehaviour {

	private PetImageIncoming()
	{
		instance = this;
	}

	public CashItemID currentType;
	public Material[] petMats;
	public AnimationCurve showingAnim;
	public GameObject BG;
	public AnimationCurve BGAnim;

	/// <summary>
	/// -1 marks idle, so Update does nothing until ShowPetImage sets this to 0.
	/// </summary>
	float playTime = -1;

	float maxTime;

	Vector3 defaultPos;
	Vector3 defaultBGScale;
	// Use this for initialization
	void Start () {
		defaultPos = transform.localPosition;
		defaultBGScale = BG.transform.localScale;
		
		transform.localPosition = defaultPos + new Vector3(showingAnim.Evaluate(0), 0, 0);
		
		// Play length comes only from showingAnim's last key; BGAnim is sampled on the same clock,
		// so any BGAnim keys past this time are never reached.
		maxTime = showingAnim.keys[showingAnim.keys.Length - 1].time;
		
		BG.transform.localScale = new Vector3 (defaultBGScale.x, defaultBGScale.y * BGAnim.Evaluate (0), defaultBGScale.z);
	}
	
	// Update is called once per frame
	void Update () {
		if(playTime == -1)
			return;
		
		playTime += Time.deltaTime;
		
		transform.localPosition = defaultPos + new Vector3(showingAnim.Evaluate(playTime), 0, 0);
		BG.transform.localScale = new Vector3 (defaultBGScale.x, defaultBGScale.y * BGAnim.Evaluate (playTime), defaultBGScale.z);
		
		if(playTime > maxTime)
		{
			playTime = -1;
		}
	}
	
	public void ShowPetImage(CashItemID type)
	{ 
		currentType = type;
		// The enum's integer value indexes petMats, so the array order must follow CashItemID.
		renderer.material = petMats[(int)type];
		playTime = 0;
	}

	static PetImageIncoming instance;
	public static PetImageIncoming GetInstance(){
		if(instance == null)
		{
			instance =  FindObjectOfType(typeof (PetImageIncoming)) as PetImageIncoming;
		}
		if(instance == null)
		{
			Debug.LogError("PetImageIncoming needed");
		}
		return instance;
	}
}
