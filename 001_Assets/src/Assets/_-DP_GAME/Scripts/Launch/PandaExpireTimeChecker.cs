/*
 * Keeps one object alive across scenes that, once a second, cuts each panda's positive expireTime
 * by the wall-clock seconds since the last pass, with a floor of zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class PandaExpireTimeChecker : MonoBehaviour
{
    /// <summary>
    /// The first instance to start wins; any later one removes this component instead of running a
    /// second countdown.
    /// </summary>
    private static PandaExpireTimeChecker instance = null;
    
    private DateTime lastDateTime;
    
    private void Start()
    {
        if(instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            
            lastDateTime = System.DateTime.Now;
            StartCoroutine("ExpireTimeCheckerCourutain");
        }
        else 
        {
            Destroy (this);
        }
    }
    
    private IEnumerator ExpireTimeCheckerCourutain()
    {
        while (true)
        {
            if (DiscoPandaGamePlatform.PandaList != null)
            {
                for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; ++i)
                {
                    // Entries at 0 or below are skipped, so an expired panda stays at 0.
                    if (DiscoPandaGamePlatform.PandaList[i].expireTime > 0)
                    {
                        // The real elapsed time is subtracted, not a fixed 1.0: if 1.2 s passed
                        // since the last pass, 1.2 comes off, so longer waits are still counted.
                        DiscoPandaGamePlatform.PandaList[i].expireTime -= 
                            (System.DateTime.Now - lastDateTime).TotalSeconds;
                        
                        if (DiscoPandaGamePlatform.PandaList[i].expireTime < 0)
                        {
                            DiscoPandaGamePlatform.PandaList[i].expireTime = 0;
                        }
                    }
                }
            }
            
            // The timestamp is updated even while PandaList is null, so time that passes with no
            // list is never subtracted later.
            lastDateTime = System.DateTime.Now;
            
            yield return new WaitForSeconds(1.0f);
        }
    }
}
