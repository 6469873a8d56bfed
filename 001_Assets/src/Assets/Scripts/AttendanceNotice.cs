/*
 * Shows a daily attendance reward notice. Start plays a greeting sound and logs a first-launch
 * analytics event. A caller then runs one of the four SetAttendance methods to fill the texts and
 * show one reward icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AttendanceNotice : MonoBehaviour {

	public TextMesh textTitle;
	public TextMesh textBody;
	public TextMesh textReward;

	public MeshRenderer renderCash;
	public MeshRenderer renderCoin;
	public MeshRenderer renderEnergy;
	public MeshRenderer renderChoco;
	
	public PandaUIButtonConfirmAttendance buttonConfirm;
	
	void Start () {

			// Sound choice: the current panda's own daily sound comes first. If it has none, one
			// of the two fixed ids is picked at random, about half the time each. If that also
			// gives nothing, any daily sound is used.
			if (AudioPlayer.GetInstance())
			{
                PANDAINFO panda = DiscoPandaGamePlatform.curruentPandaInfo;
                string sound = PandaChecker.GetSoundName(PandaAudioWhen.DailyChocolate, panda);

                if (string.IsNullOrEmpty(sound))
                {
                    if (UnityEngine.Random.value > 0.5)
                    {
                        sound = PandaChecker.GetSoundName(PandaAudioWhen.DailyChocolate, 1100);
                    }
                    else
                    {
                        sound = PandaChecker.GetSoundName(PandaAudioWhen.DailyChocolate, 2100);
                    }		
                }
                if (string.IsNullOrEmpty(sound))
                {
                    sound = PandaChecker.GetRandomSoundName(PandaAudioWhen.DailyChocolate);
                }
				AudioPlayer.GetInstance().PlaySoundFile(sound);
			}

            // This runs even when no audio player exists. It reads LCSocialPlatform.myUserInfo, so
            // that info must already be loaded when the notice starts.
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            eventParams.Add("UserID", LCSocialPlatform.myUserInfo.userId);

            LCFlurry.LogFlurryWithParameters("Intro_FirstLaunch", false, eventParams);
    }

	/// <summary>
	/// All four setters follow the same pattern. Each writes the title and body, formats the reward
	/// with a leading plus sign (reward 30 becomes "+30"), and enables exactly one of the four icon
	/// renderers.
	/// </summary>
	public void SetAttendanceCash(string Title, string body, int reward){
		textTitle.text = Title;
		textBody.text = body;
		textReward.text = string.Format("+{0}", reward);
		
		renderCash.enabled = true;
		renderCoin.enabled = false;
		renderEnergy.enabled = false;
		renderChoco.enabled = false;		
	}
	
	public void SetAttendanceCoin(string Title, string body, int reward){
		textTitle.text = Title;
		textBody.text = body;
		textReward.text = string.Format("+{0}", reward);
	
		renderCash.enabled = false;
		renderCoin.enabled = true;
		renderEnergy.enabled = false;
		renderChoco.enabled = false;		
	}
	
	public void SetAttendanceEnergy(string Title, string body, int reward){
		textTitle.text = Title;
		textBody.text = body;
		textReward.text = string.Format("+{0}", reward);
		
		renderCash.enabled = false;
		renderCoin.enabled = false;
		renderEnergy.enabled = true;
		renderChoco.enabled = false;		
	}
	
	public void SetAttendanceChoco(string Title, string body, int reward){
		textTitle.text = Title;
		textBody.text = body;
		textReward.text = string.Format("+{0}", reward);
		
		renderCash.enabled = false;
		renderCoin.enabled = false;
		renderEnergy.enabled = false;
		renderChoco.enabled = true;		
	}
}
