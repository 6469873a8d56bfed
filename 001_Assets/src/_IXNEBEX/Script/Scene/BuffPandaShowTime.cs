/*
 * Parades every owned panda whose level is above zero across the screen, then closes the scene.
 * Start spawns each one walking and facing 180 degrees, lined up to the left of the stage. Update
 * moves them right at 1 unit per second. While a panda is within 0.07 of x = 0 it slows to a
 * crawl, dances, and gets the spotlight and its name shown. Once the last panda passes x = 8 the
 * two black bars slide toward each other, and past x = 11 the last queued level name is taken off
 * GameManager.windowQueue and loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffPandaShowTime : MonoBehaviour
{
	private List<PandaRunway> pandas;
	public TextMesh pandaName;
	public GameObject spotLight;
	public GameObject blackUp;
	public GameObject blackDown;


	private void Start()
	{
		pandas = new List<PandaRunway>();

		foreach(PANDAINFO petInfo in PandaChecker.GetPandaInfoList(true))
		{
			if(petInfo.level>0)
			{
				PandaRunway panda = new PandaRunway();
				panda.panda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(petInfo.id)).gameObject;

				if(panda.panda!=null)
				{
					// Pandas start 5 units apart going left from x = -4, so the third one added
					// (Count 2) starts at -4 - 10 = -14 and reaches centre last of the three.
					panda.panda.transform.position = new Vector3(-4-pandas.Count*5,-1.5f,-2);
					panda.panda.transform.eulerAngles = new Vector3(0,180,0);
					panda.panda.animation.Play("Walking");
					panda.info = petInfo;
					pandas.Add(panda);
				}
			}
		}

		GameManager.LoadingScreenOff();

		pandaName.text = string.Empty;
		spotLight.renderer.enabled = false;
	}
	
	private void Update(){

		// Cleared every frame so the name and spotlight show only while some panda is inside the
		// centre band.
		pandaName.text = string.Empty;
		spotLight.renderer.enabled = false;

		for(int i = 0; i<pandas.Count; i++){
			GameObject Unit = pandas[i].panda;

			if ( (Unit.transform.position.x < 0.07f) && (Unit.transform.position.x > -0.07f) )
			{
				pandaName.text = pandas[i].info.name;

				// Dance clips cycle Dance1 to Dance6 by index, so the eighth panda (i = 7) plays
				// Dance2; checking IsPlaying keeps the clip and its sound from restarting every
				// frame.
				if(!Unit.animation.IsPlaying("Dance"+(i%6+1)))
				{
					Unit.animation.Play("Dance"+(i%6+1));
					if((bool)AudioPlayer.GetInstance() && PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever7Wongiok, pandas[i].info))
						AudioPlayer.GetInstance().PlaySoundFile(PandaChecker.GetSoundName(PandaAudioWhen.InGameFever7Wongiok, pandas[i].info));
				}

				spotLight.renderer.enabled = true;
				// At 0.06 units per second a panda needs about 0.14 / 0.06, roughly 2.3 seconds,
				// to cross the centre band; continue skips the normal 1-unit-per-second step
				// below.
				Unit.transform.position += new Vector3(Time.deltaTime*0.06f,0,0);
				continue;
			}
			else
			{
				if(!Unit.animation.IsPlaying("Walking"))
				{
					Unit.animation.Play("Walking");
				}
			}

			Unit.transform.position += new Vector3(Time.deltaTime*1,0,0);
		}

		if( pandas[pandas.Count-1].panda.transform.position.x > 8)
		{
			if(pandas[pandas.Count-1].panda.transform.position.x < 11)
			{
				blackUp.transform.position+=new Vector3(0,-Time.deltaTime,0);
				blackDown.transform.position+=new Vector3(0,Time.deltaTime,0);
			}
			else
			{
				if(GameManager.windowQueue.Count>0)
				{
					// The queue is used from its end: the last entry is removed before its level
					// is loaded.
					string levelName = GameManager.windowQueue[GameManager.windowQueue.Count-1];
					GameManager.windowQueue.RemoveAt(GameManager.windowQueue.Count-1);
					Application.LoadLevel(levelName);
				}
			}
		}
	}



}
