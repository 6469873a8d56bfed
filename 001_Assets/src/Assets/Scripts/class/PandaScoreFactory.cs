/*
 * Spawns scored pandas at a position and flies them to the centre of the score box. When a panda
 * arrives, it joins the score row, and the whole row is respaced evenly across the box width, one
 * cell per panda.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaScoreFactory : MonoBehaviour {
	[SerializeField]
	private PandaOnTile pandaPrefab;

	private List<PandaOnTile> pandaScores;
	private List<PandaOnTile> pandaFlying;
	/// <summary>
	/// Flight speed in units per second.
	/// </summary>
	private static readonly float flySpeed = 10.0f;
	private Vector3 pandaFlyTo;

	void Awake () {
		pandaScores = new List<PandaOnTile>();
		pandaFlying = new List<PandaOnTile>();
	}

	void Start () {
		pandaFlyTo = PandaScoreBoundary.GetPosition(0, 0, 1, 1);
	}

	void Update () {
		//flying pandas
		for (int i = pandaFlying.Count - 1; i >= 0; i--) {
			// The list is walked backward so that RemoveAt does not skip the next flying panda.
			Vector3 direction = pandaFlyTo - pandaFlying [i].transform.position;
			// A panda within one frame's travel snaps to the target, so it never overshoots.
			if (direction.magnitude < Time.deltaTime * flySpeed) {
				pandaFlying[i].transform.position = pandaFlyTo;
				pandaScores.Add(pandaFlying[i]);
				pandaFlying.RemoveAt(i);
				PandaAlign();
			}
			else
				pandaFlying [i].transform.Translate (direction.normalized * Time.deltaTime * flySpeed);
		}
	}
	
	void PandaAlign () {
		for(int i = 0; i < pandaScores.Count; i++){
			pandaScores[i].transform.position = PandaScoreBoundary.GetPosition(i, 0, pandaScores.Count, 1);
		}
	}

	public void NewPandaScored (Vector3 pos) {
		PandaOnTile newPanda = Instantiate(pandaPrefab) as PandaOnTile;
		// Offset by -4 on z from the given position, and shown at 1.5 scale while it flies.
		newPanda.transform.position = pos + new Vector3(0f, 0f, -4.0f);
		newPanda.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		newPanda.SetPandaScored();
		pandaFlying.Add(newPanda);
	}

	/// <summary>
	/// A chain of 2 gives 1, a chain of 3 gives 2, and any other length, including values below 2,
	/// gives 3.
	/// </summary>
	public static int HowManyPandaGet(int chainNum){
		if(chainNum == 2)
			return 1;
		else if(chainNum == 3)
			return 2;
		else
			return 3;
	}
}
