/*
 * Slides the pet picture from a fixed start point to endPosition along showingAnim. It also
 * decides whether a new pet item may interrupt the one on screen, plays that item's sound and
 * starts the matching PetImageIncoming animation at the same moment. Update only runs while
 * playTime is non-negative and stops once it passes the curve's last key.
 */
using UnityEngine;

public class PetImageShower : MonoBehaviour {
	private PetImageShower()
	{
		instance = this;
	}
	
	public CashItemID currentType;
	public Material[] petMats;
	public AnimationCurve showingAnim;

	float playTime = -1;

	float maxTime;
	float easyTime;
	
	// Use this for initialization
	void Start () {
		maxTime = showingAnim.keys[showingAnim.keys.Length - 1].time;
		startPosition = new Vector3(10.08f, 0.74f, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		if(playTime == -1)
			return;
		
		playTime += Time.deltaTime;
		
		float currentValue = showingAnim.Evaluate(playTime);
		// The curve value blends x and y between the two points: 0 gives startPosition, 1 gives
		// endPosition and 0.5 lands halfway; z is left as it is.
		transform.position = new Vector3(startPosition.x + (endPosition.x - startPosition.x) * currentValue, startPosition.y + (endPosition.y - startPosition.y) * currentValue, transform.position.z);
		
		if(playTime > maxTime)
		{
			playTime = -1;
		}
	}

	Vector3 startPosition;
	public Vector3 endPosition;
	
	public void ShowPetImage(CashItemID type)
	{ 
		// For the first 3 seconds of a showing, a request is refused if it matches the current
		// type or ranks lower. Ranking, highest first: None, SpecialBlock, EasyFever, LongerFever,
		// LongerPlay, then every other type. Example: LongerPlay was shown 1 s ago and EasyFever
		// arrives, so EasyFever replaces it; the reverse is refused. When idle (-1) or past 3 s,
		// any type is accepted.
		if(playTime >= 0 && playTime < 3)
		{
			if(currentType == type)
				return;
			if(currentType == CashItemID.None)
				return;
			
			if(currentType == CashItemID.SpecialBlock && type != CashItemID.None)
				return;
			if(currentType == CashItemID.EasyFever && type != CashItemID.None && type != CashItemID.SpecialBlock)
				return;
			if(currentType == CashItemID.LongerFever && type != CashItemID.None && type != CashItemID.SpecialBlock && type != CashItemID.EasyFever)
				return;
			if(currentType == CashItemID.LongerPlay && type != CashItemID.None && type != CashItemID.SpecialBlock && type != CashItemID.EasyFever && type != CashItemID.LongerFever)
				return;
		}
		
		currentType = type;
		renderer.material = petMats[(int)type];
		playTime = 0;
		
		float delay = 1;
		bool isPlay = true;

		if(isPlay == false)
			delay = 0;
		
		if(AudioPlayer.GetInstance())
		{
			// Only None's sound is delayed, by one second; the other listed types play at once,
			// and an unlisted type plays nothing.
			if(type == CashItemID.None)
			{
				AudioPlayer.GetInstance().PlaySoundDelayed(delay, Soundlist.PetItemType1);
				isPlay = false;
			}
			else if(type == CashItemID.EasyFever)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.PetItemType2);
			}
			else if(type == CashItemID.SpecialBlock)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.PetItemType3);
			}
			else if(type == CashItemID.EasyPerfect)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.PetItemType4);
			}
			else if(type == CashItemID.LongerPlay)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.PetItemType5);
			}
			else if(type == CashItemID.LongerFever)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.PetItemType6);
			}
			else if(type == CashItemID.HiddenPet)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.PetItemType7);
			}
		}
		// This is reached whether or not an audio player exists, so the incoming image starts
		// together with this one.
		PetImageIncoming.GetInstance().ShowPetImage(type);
	}
	
	static PetImageShower instance;
	public static PetImageShower GetInstance(){
		if(instance == null)
		{
			instance =  FindObjectOfType(typeof (PetImageShower)) as PetImageShower;
		}
		if(instance == null)
		{
			Debug.LogError("PetImageShower needed");
		}
		return instance;
	}
}
