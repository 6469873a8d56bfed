/*
 * Tracks HP for the local player and one opponent, each clamped to its own max. Whenever AddMyHP
 * or AddFriendHP changes a value, two face icons (and the shader "_Energy" value for the local
 * player) animate toward the new value over one second. Awake sets face textures from the active
 * panda's id, falls back to id 1000, and publishes the static instance. Start then zeroes both
 * sides. Each Add call records the previous target as the animation start and restarts the timer,
 * which Update advances until it reaches animationTimeMax.
 */
using UnityEngine;

public class HPGagePVPTest : MonoBehaviour {
	const float animationTimeMax = 1f; 

	public float myHPMax = 100f;
	public GameObject myFace;
	public float myHPNow;
	float myHPLast;
	float myHPAnimationTime;

	public float friendHPMax = 100f;
	public GameObject friendFace;
	public float friendHPNow;
	public float friendHPLast;
	float friendHPAnimationTime;
	
	public static HPGagePVPTest instance;
	public HPGagePVPTest() {}
	
	void Awake() {
		PANDAINFO pandaInfo = PandaChecker.GetActivePandainfo();
		
		if(pandaInfo != null)
		{
			// int.Parse throws a FormatException if the id is not an integer string.
			setMyPandaFace(int.Parse(pandaInfo.id));
		}
		else
		{
			setMyPandaFace(1000);
		}
		
		setFriendPandaFace(1000);
		
		// FeverGagePVPTest.Popped reaches this object through instance, so that path sees null
		// until this Awake has run.
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		myHPNow = 0f;
		myHPLast = 0f;
		// Starting the timer at its maximum keeps Update idle until the first Add call.
		myHPAnimationTime = animationTimeMax;
		// -0.46 is the empty end of the track. Update places the face at -0.46 + 0.92 * m, so a
		// full bar (m = 1) puts it at 0.46.
		myFace.transform.localPosition = new Vector3(-0.46f, myFace.transform.localPosition.y, myFace.transform.localPosition.z);
		
		friendHPNow = 0f;
		friendHPLast = 0f;
		friendHPAnimationTime = animationTimeMax;
		friendFace.transform.localPosition = new Vector3(-0.46f, friendFace.transform.localPosition.y, friendFace.transform.localPosition.z);
		
		renderer.sharedMaterial.SetFloat("_Energy", 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if(myHPAnimationTime < animationTimeMax)
		{
			myHPAnimationTime += Time.smoothDeltaTime;
			if(myHPAnimationTime > animationTimeMax)
				myHPAnimationTime = animationTimeMax;
			
			float diff = myHPNow - myHPLast;
			float timeDelta = myHPAnimationTime / animationTimeMax;
			// This is an ease-out curve. Halfway through (t = 0.5) it gives 1 - 0.25 = 0.75. For
			// example, going from 10 to 20 HP of 100 gives m = (10 + 10 * 0.75) / 100 = 0.175, and
			// the face sits at x = -0.299.
			timeDelta = 1f - Mathf.Pow(1f - timeDelta, 2);

			float m = (myHPLast + (diff * timeDelta))/myHPMax;
			renderer.sharedMaterial.SetFloat("_Energy", m);
			myFace.transform.localPosition = new Vector3(-0.46f + (0.92f*m), myFace.transform.localPosition.y, myFace.transform.localPosition.z);
		}
		
		// The opponent side only moves its face; the shader value reflects the local player alone.
		if(friendHPAnimationTime < animationTimeMax)
		{
			friendHPAnimationTime += Time.smoothDeltaTime;
			if(friendHPAnimationTime > animationTimeMax)
				friendHPAnimationTime = animationTimeMax;
			
			float diff = friendHPNow - friendHPLast;
			float timeDelta = friendHPAnimationTime / animationTimeMax;
			timeDelta = 1f - Mathf.Pow(1f - timeDelta, 2);

			float m = (friendHPLast + (diff * timeDelta))/friendHPMax;
			friendFace.transform.localPosition = new Vector3(-0.46f + (0.92f*m), friendFace.transform.localPosition.y, friendFace.transform.localPosition.z);
		}
	}
	
	public void setMyPandaFace(int pandaID) {
		PANDAINFO p = PandaChecker.GetPandainfoFromID(pandaID);
		
		// An id with no panda info leaves the current texture unchanged.
		if(p != null)
		{
			myFace.renderer.material.SetTexture("_MainTex", PandaChecker.GetPandaInfoTexture(pandaID));
		}
	}
	
	public void setFriendPandaFace(int pandaID) {
		PANDAINFO p = PandaChecker.GetPandainfoFromID(pandaID);
		
		if(p != null)
		{
			friendFace.renderer.material.SetTexture("_MainTex", PandaChecker.GetPandaInfoTexture(pandaID));
		}
	}
	
	public void AddMyHP(float increaseHP) {
		// The new start is the previous target, not the value currently drawn. If this is called
		// mid-animation, the bar jumps to the old target before easing.
		myHPLast = myHPNow;
		myHPNow += increaseHP;
		if(myHPNow < 0) myHPNow = 0;
		else if(myHPNow > myHPMax) myHPNow = myHPMax;
		myHPAnimationTime = 0;
	}
	
	public void AddFriendHP(float increaseHP) {
		friendHPLast = friendHPNow;
		friendHPNow += increaseHP;
		if(friendHPNow < 0) friendHPNow = 0;
		else if(friendHPNow > friendHPMax) friendHPNow = friendHPMax;
		friendHPAnimationTime = 0;
	}
}
