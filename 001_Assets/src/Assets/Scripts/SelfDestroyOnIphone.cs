/*
 * MonoBehaviour with an empty Awake, so attaching it has no effect.
 */
using UnityEngine;

public class SelfDestroyOnIphone : MonoBehaviour 
{
    private void Awake()
    {
        
    }

}
