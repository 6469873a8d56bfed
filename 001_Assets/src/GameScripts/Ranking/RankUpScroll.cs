/*
 * Builds the rank-up screen from LCSocialPlatform.RankingList. It finds the player's entry and
 * fills three rows: the player and the neighbours directly above and below. It then starts the row
 * animation after 1.5 s. Awake resets the shared newRecord flag and calls RestAPICallback
 * directly. The loaded flag keeps that fill from running twice, and the scene-name check stops it
 * once another scene has loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankUpScroll : MonoBehaviour {

    public PandaUIButtonLoadScene buttonClose;

    public RankUpUserInfo upUser;
    public RankUpUserInfo myUser;
    public RankUpUserInfo downUser;

    public MeshRenderer m_1st_Congratulate;

    public GameObject facebookpostButton;

    public GameObject RankUser;

    int numOfFriends = 0;

    string levelName;

    bool loaded = false;

    Vector3 downUserPos;
    Vector3 myUserPos;

    public Texture2D mameImage;
    public Texture2D pandaeriImage;
    
    void Awake() 
    {

        if (!WELROFEN.LCFacebook.isLogin)
        {
            buttonClose.transform.localPosition = new Vector3(0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z);
            Destroy(facebookpostButton.gameObject);
        }

        // Cleared here so LevelUp's newRecord check will not send the player to RankUp again.
        LCSocialPlatform.myUserInfo.newRecord = false;

        // Hidden until the fill finds someone ranked above the player.
        upUser.gameObject.SetActiveRecursively(false);

        m_1st_Congratulate.enabled = false;
        
        levelName = Application.loadedLevelName;

        RestAPICallback(null);

        StartCoroutine("Co_AnimationStart");
    }
    IEnumerator Co_AnimationStart()
    {
        yield return new WaitForSeconds(1.5f);
        RankUser.animation.Play();
    }

    void RestAPICallback(System.Collections.Hashtable returnData)
    {
        if (Application.loadedLevelName != levelName) return;

        if(loaded == true) return;
        loaded = true;

        // Example: with 5 entries and the player at index 2, the rows show rank 2 (index 1), rank
        // 3 (the player) and rank 4 (index 3). If the player's id is not in the list, no row is
        // filled.
        numOfFriends = LCSocialPlatform.RankingList.Count;

        int i = 0;
        for(i = 0; i < numOfFriends; i++)
        {
            if(LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.RankingList[i].userId)
            {
                myUser.SetRanking(i + 1);
                myUser.username.text = LCSocialPlatform.RankingList[i].userName;
                // The format groups digits in threes and keeps a single 0 for a zero score, so
                // 1234567 shows with separators as 1,234,567.
                myUser.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);

                LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, myUser.picture, LCSocialPlatform.RankingList[i].profileUrl, false);

                if (i != 0)
                {

                    // i is moved to the row above for these lines and restored afterwards, because
                    // the check below needs the player's own index.
                    i--;
                    
                    upUser.gameObject.SetActiveRecursively(true);
                    upUser.SetRanking(i + 1);
                    upUser.username.text = LCSocialPlatform.RankingList[i].userName;
                    upUser.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);

					// These two fixed ids get a bundled texture instead of a downloaded profile
					// image.
					if(LCSocialPlatform.RankingList[i].userId == "10000000000000001")
					{
                        upUser.picture.renderer.material.SetTexture("_MainTex", mameImage);
					}
					else if(LCSocialPlatform.RankingList[i].userId == "10000000000000002")
					{
                        upUser.picture.renderer.material.SetTexture("_MainTex", pandaeriImage);
					}
					else
					{
                        LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, upUser.picture, LCSocialPlatform.RankingList[i].profileUrl, false);
					}

                    i++;
                }
                else
                {
                    // The player is first, so the congratulation shows and the upper row is
                    // dropped.
                    m_1st_Congratulate.enabled = true;

                    Destroy(upUser.gameObject);
                }

                if (i != numOfFriends - 1)
                {
                    i++;
                    downUser.SetRanking(i + 1);
                    downUser.username.text = LCSocialPlatform.RankingList[i].userName;
                    downUser.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);

					if(LCSocialPlatform.RankingList[i].userId == "10000000000000001")
					{
                        downUser.picture.renderer.material.SetTexture("_MainTex", mameImage);
					}
					else if(LCSocialPlatform.RankingList[i].userId == "10000000000000002")
					{
                        downUser.picture.renderer.material.SetTexture("_MainTex", pandaeriImage);
					}
					else
					{
                        LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, downUser.picture, LCSocialPlatform.RankingList[i].profileUrl, false);
					}


                    i--;
                }
                else 
                {
                    // The player is last, so the lower row only gets the player's own rank number.
                    // Its name and score are left as authored.
                    downUser.SetRanking(i + 1);
                }

                return;
            }

        }
    }
}
