/*
 * Fills the credits with dancing pandas: Start creates 14 fixed panda IDs at set positions, in a
 * centered column with two three-wide rows, and stores each result in pandas.
 */
using UnityEngine;
using System.Collections.Generic;

public class instantiate_character : MonoBehaviour {
	
	public List<GameObject> pandas;
	
	public float left = -0.4f;
	public float right = 0.4f;
	
	public static GameObject InstantiateDancingPandaCredit(int pandaID, float xv, float yv)
	{
		// IDs without a normal dancing panda yield null, and Start adds that null too.
		if(!PandaChecker.IsDancingPandaNormal(pandaID))
			return null;
		
        GameObject panda = (GameObject)Instantiate(PandaChecker.GetDancingPandaNormal(pandaID));
		panda.AddComponent<LCTeamChacterAnimationManager>();
        Material mat = PandaChecker.GetDancingPandaNormalMaterial(pandaID);
        if(mat != null) mat.shader = Shader.Find(mat.shader.name);
		// GameObject.Find needs an active object named "Credit title", and the panda sits at local
		// z -5 under it.
		panda.transform.parent = GameObject.Find("Credit title").transform;
		panda.transform.localPosition = new Vector3(xv,yv, -5);
		return panda;
	}
	
	void Start () {
		// Rows are mostly 1.52 units apart. The rows at -10.88 and -15.84 hold three pandas,
		// offset by left and right.
		pandas.Add(InstantiateDancingPandaCredit (50001, 0f, -4.8f));
		pandas.Add(InstantiateDancingPandaCredit (50002, 0f, -6.32f));
		pandas.Add(InstantiateDancingPandaCredit (50003, 0f, -7.84f));
		pandas.Add(InstantiateDancingPandaCredit (50004, 0f, -9.36f));
		pandas.Add(InstantiateDancingPandaCredit (50005, 0f, -10.88f));
		pandas.Add(InstantiateDancingPandaCredit (50006, left, -10.88f));
		pandas.Add(InstantiateDancingPandaCredit (50007, right, -10.88f));
		pandas.Add(InstantiateDancingPandaCredit (50008, 0f, -12.8f));
		pandas.Add(InstantiateDancingPandaCredit (50009, 0f, -14.32f));
		pandas.Add(InstantiateDancingPandaCredit (50010, 0f, -15.84f));
		pandas.Add(InstantiateDancingPandaCredit (50011, left, -15.84f));
		pandas.Add(InstantiateDancingPandaCredit (50012, right, -15.84f));
		pandas.Add(InstantiateDancingPandaCredit (50013, 0f, -17.63f));
		pandas.Add(InstantiateDancingPandaCredit (50014, 0f, -19.15f));
	}
}
